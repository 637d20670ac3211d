/*
 * Asks the user for one string in a dialog, with an optional converter and validation rule. The
 * constructor shows the old value, passed through the converter's Convert when there is one.
 * LoadInitialData attaches the converter and rule to the text box's jNullContextBinding before
 * Bind. OkClicked reports the text through InvokeDataSelected, passed back through ConvertBack
 * when a converter is set.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using solbeBex.Client.Presentation.Controls;
using solbeBex.Client.Presentation.jBinding;

namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
	public partial class jAskForStringBox
	{
		private readonly jValidationRule _rule;
		private readonly IValueConverter _converter;

		/// <summary>
		/// Plain text entry, with no validation rule and no converter.
		/// </summary>
		public jAskForStringBox(object headerText,string oldValue, bool isMultiLine):this(headerText, oldValue, isMultiLine,null,null)
		{
		}

		public jAskForStringBox(object headerText, string oldValue, bool isMultiLine,jValidationRule rule, IValueConverter converter)
		{
		    _rule = rule;
		    _converter = converter;
            
            InitializeComponent();


		    header.Header = headerText ?? string.Empty;
            
            if (oldValue!=null)
            {
                txt.Text = oldValue;

                if (converter!=null)
                {
                    // Replaces the raw value set just above with the converter's display form.
                    txt.Text = converter.Convert(oldValue, typeof(string), null, CultureInfo.CurrentUICulture).ToString();
                }
            }
            

            txt.AcceptsReturn = isMultiLine;

			if (isMultiLine)
			{
			    // With Enter accepted as a line break, the box is at least 70 units tall and wraps
			    // and scrolls its text.
			    txt.MinHeight = 70;
				// The text box handles Enter's KeyDown itself and adds a line; its KeyUp is swallowed
				// at the header so it does not reach the dialog's default buttons (DataControl.OnKeyUp).
				header.KeyUp += (sender, args) =>
				                  	{
				                  		if (args.Key == Key.Return)
				                  			args.Handled = true;
				                  	};
				txt.TextWrapping = TextWrapping.Wrap;
				txt.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			}
		}
	    
		public override void LoadInitialData()
		{
            if (_converter!=null)
            {
                // GetjBinding must return a jNullContextBinding for txt here, or the cast throws
                // InvalidCastException.
                var nullBinding = (jNullContextBinding)GetjBinding(txt);
                nullBinding.Converter = _converter;
            }
		    
            if (_rule!=null)
            {
                var nullBinding = (jNullContextBinding)GetjBinding(txt);
                nullBinding.ValidationRules.Add(_rule);
            }

			Bind();
		}

		public override bool IsOkVisible
		{
			get { return true; }
		}

        public override void OkClicked()
        {
            object result = txt.Text;
            if (_converter!=null)
            {
                try
                {
                    // A converter that does not implement ConvertBack throws
                    // NotImplementedException, which is caught so the raw text is reported
                    // instead; any other exception is not caught.
                    result = _converter.ConvertBack(txt.Text, typeof (object), null, CultureInfo.CurrentUICulture);
                }
                catch (System.NotImplementedException)
                {}
            }
            InvokeDataSelected(result);
        }

        public override bool IsStandartOkCancelEnabled
        {
            get { return true; }
        }

        public override bool AutoSize
        {
			get { return true; }
		}

		public override Control GetControlForInitialFocus()
		{
			return txt;
		}

	    /// <summary>
	    /// Leaves the rule and converter null, so LoadInitialData attaches neither.
	    /// </summary>
	    public jAskForStringBox()
        {
            InitializeComponent();
        }
	}
}
