/*
 * Starts a WPF application whose single window hosts an ApplicationContainer around a MainFrame,
 * which shows NamePage as its default page. MainFrame sets one ContentPresenter as its own content
 * and hands that same presenter back to the base class, so pages the base places there appear
 * inside the window. NamePage edits a Person's name through a validated binding and has a button
 * that opens a string prompt and reports the answer in an info box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using solbeBex.Client.Presentation;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Presentation.BaseControl.DialogMessage;
using solbeBex.Client.Presentation.BaseControl.Validation;
using solbeBex.Client.Presentation.jBinding;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// WPF windows and controls must be created on a single-threaded apartment thread, so Main
        /// needs this attribute.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            application.Run(new Window { Title = "Пример", Width = 500, Height = 300, Content = new ApplicationContainer(new MainFrame()) });
        }
    }

    /// <summary>
    /// The main frame: one page at a time in a presenter that is its own content.
    /// </summary>
    public class MainFrame : ContentContainerBase
    {
        private readonly ContentPresenter _presenter = new ContentPresenter();

        public MainFrame()
        {
            // The presenter returned by GetMainContentPresenter is this control's own content, so
            // whatever the base class puts into it is what the frame displays.
            Content = _presenter;
        }

        protected override ContentPresenter GetMainContentPresenter()
        {
            return _presenter;
        }

        protected override BaseControl GetDefaultPage()
        {
            return new NamePage();
        }
    }

    public class Person
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A name that may not be empty, and a button that asks for a new one.
    /// </summary>
    public class NamePage : DataControl
    {
        public NamePage()
        {
            var person = new Person { Name = "Иван" };
            // The jValidationBinding below resolves its "Name" path against this DataContext.
            DataContext = person;

            var nameBox = new TextBox();
            var binding = new jValidationBinding("Text", "Name");
            binding.ValidationRules.Add(new jNotEmptyStringRule());
            SetjBinding(nameBox, binding);

            var askButton = new Button { Content = "Спросить имя" };
            // person.Name is read when the button is clicked, not when the page is built, so the
            // prompt starts from whatever the name is at that moment.
            askButton.Click += (sender, args) =>
                new jAskForStringBox("Имя", person.Name, false)
                    .ShowDialog((object dialog, object answer) => InfoBox.ShowDialog("Ответ: " + answer, this), this);

            Content = new StackPanel { Margin = new Thickness(10), Children = { nameBox, new ErrorBlock(), askButton } };
        }
    }
}
