namespace solbeBex.Client.Presentation.ApplicationContainer
{
    /// <summary>
    /// Main frame hosted by ApplicationContainer: it shows pages and owns their SuperWorker.
    /// </summary>
    public interface IMainFrame : IFrame, ISuperWorker
    {
    }
}
