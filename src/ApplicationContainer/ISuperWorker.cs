/*
 * Lets a part of the application expose the SuperWorker instance it holds.
 */
using solbeBex.Client.Presentation.Util;

namespace solbeBex.Client.Presentation.ApplicationContainer
{
    public interface ISuperWorker
    {
        SuperWorker SuperWorker { get; }
    }
}
