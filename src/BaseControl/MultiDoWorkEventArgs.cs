using System;
using System.ComponentModel;

namespace solbeBex.Client.Presentation.BaseControl {
    public class MultiDoWorkEventArgs
            : DoWorkEventArgs {

        /// <summary>
        /// The whole argument array becomes the base Argument.
        /// </summary>
        public MultiDoWorkEventArgs(object[] argument) : base(argument) { }

        /// <summary>
        /// Returns First Param as string if not like this than error
        /// </summary>
        public string String {
            // Each typed accessor casts the first parameter and throws InvalidCastException when
            // the type differs; an empty array throws IndexOutOfRangeException.
            get { return (string)Argument; }
        }

        /// <summary>
        /// Returns First Param as Guid if not like this than error
        /// </summary>
        public Guid Guid {
            get { return (Guid)Argument; }
        }

        /// <summary>
        /// Returns First Param as Boolean if not like this than error
        /// </summary>
        public bool Boolean {
            get { return (bool)Argument; }
        }

        /// <summary>
        /// Returns First Param as Int if not like this than error
        /// </summary>
        public int Int {
            get { return (int)Argument; }
        }

        public DateTime DateTime {
            get { return (DateTime)Argument; }
        }

        /// <summary>
        /// Первый параметр
        /// </summary>
        public object Argument {
            get { return Params[0]; }
        }

        /// <summary>
        /// Массив параметров
        /// </summary>
        public object[] Params {
            get { return (object[])base.Argument; }
        }

    }

}
