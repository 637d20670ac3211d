/*
 * Message box with the question icon whose buttons read Да/Нет for QuestionBoxType.YesNo and
 * Принять/Отмена for any other type. OK reports through InvokeDataSelected and Cancel through
 * InvokeCancelSelected, so the caller tells the answers apart by which result is raised.
 */
using System.Windows;

namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
    public class QuestionBox : jMessageBox
    {

        /// <summary>
        /// Fixed at construction; it chooses only the button captions, not what either button does.
        /// </summary>
        private readonly QuestionBoxType _questionBoxType;

        public QuestionBox(string message, QuestionBoxType questionBoxType)
            : base(message, jMessageBoxIconType.Question)
        {
            _questionBoxType = questionBoxType;
        }
        
        #region Overrides of DialogControl

        public override object OkContent
        {
            get
            {
                switch (_questionBoxType)
                {
                    case QuestionBoxType.YesNo:
                        return "Да";
                    default:
                        return "Принять";
                }
            }
        }

        public override object CancelContent
        {
            get
            {
                switch (_questionBoxType)
                {
                    case QuestionBoxType.YesNo:
                        return "Нет";
                    default:
                        return "Отмена";
                }
            }
        }

        /// <summary>
        /// Both buttons are shown whatever the type, so a question always offers the two answers.
        /// </summary>
        public override bool IsOkVisible
        {
            get
            {
                return true;
            }
        }

        public override void OkClicked()
        {
            InvokeDataSelected();
        }

        public override void CancelClicked()
        {
            InvokeCancelSelected();
        }

        #endregion
    }
}
