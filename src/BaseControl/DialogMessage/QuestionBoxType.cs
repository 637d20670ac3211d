/*
 * Lists the button pairs a question box can offer: Yes/No or OK/Cancel.
 */
namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
    public enum QuestionBoxType
    {
        YesNo,
        OkCancel
    }
}
