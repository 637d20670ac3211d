/*
 * Event argument holders that carry one or two typed values; SuperWorker.ExceptionByDoWork uses
 * the two-value form with both parameters set to the same exception.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding
{
    public class GenericEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Leaves Parameter at the default of T.
        /// </summary>
        public GenericEventArgs()
        {
        }

        public GenericEventArgs(T parameter)
        {
            Parameter = parameter;
        }

        public T Parameter { get; set; }
    }

    public class GenericEventArgs2<T1, T2> : EventArgs
    {
        public GenericEventArgs2()
        {
        }

        public GenericEventArgs2(T1 parameter1, T2 parameter2)
        {
            Parameter2 = parameter2;
            Parameter1 = parameter1;
        }

        public T1 Parameter1 { get; set; }

        public T2 Parameter2 { get; set; }
    }
}
