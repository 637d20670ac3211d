/*
 * Gathers WPF helpers for building resource URIs in the Wpf assembly, reading focus, walking
 * element parents, loading bitmaps and showing a custom validation error on any element.
 * ShowUIError works with DependencyErrorObject and HackRule: it binds the element's CustomError
 * property to the element itself with a rule that always fails. It then marks or clears that
 * binding's invalid state by hand, so the validation visuals appear or vanish.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using solbeBex.Client.Presentation.Controls;
using FocusManager = System.Windows.Input.FocusManager;

namespace solbeBex.Client.Presentation.Common
{
    public static class SLWPFSelector
    {
        /// <summary>
        /// Suffix inserted after the assembly base name by CompileResourceString.
        /// </summary>
        public const string DirtyHack = ".Wpf";

        public static ResourceDictionary LoadVisualResource()
        {
            // A fresh dictionary is built on each call, with DefaultWPFVisualStyle.xaml loaded
            // from the Wpf assembly.
            return new ResourceDictionary()
            {
				Source = new Uri("/solbeBex.Client.Presentation.Wpf;component/DefaultWPFVisualStyle.xaml", UriKind.RelativeOrAbsolute)
            };
        }

        /// <summary>
        /// The element focused within the control's focus scope; null when it is not a
        /// FrameworkElement.
        /// </summary>
        public static FrameworkElement GetFocusedElement(this FrameworkElement control)
        {
            return FocusManager.GetFocusedElement(FocusManager.GetFocusScope(control)) as FrameworkElement;
        }

        public static string GetDefaultElementPath(this FrameworkElement element)
        {
            // Only HyperlinkButton has a default path, "Text"; any other element gives null.
            if (element is HyperlinkButton)
                return "Text";
            
            return null;
        }


        public static IEnumerable<FrameworkElement> GetVisualAncestorsAndSelf(this FrameworkElement element)
        {
            var visualAncestorsAndSelf = new List<FrameworkElement>(5);
            while (element != null)
            {
                visualAncestorsAndSelf.Add(element);
                // Steps to the logical Parent and falls back to TemplatedParent only when Parent
                // is not a FrameworkElement; the walk stops at the first step that yields neither.
                // For a TextBox in a Grid in a Window, the result is TextBox, Grid, Window, in
                // that order.
                element = element.Parent as FrameworkElement ?? element.TemplatedParent as FrameworkElement;
            }
            return visualAncestorsAndSelf.ToArray();
        }

        /// <summary>
        /// Loads the whole stream before it returns, so the caller may close the stream.
        /// </summary>
        public static void SetSource(this BitmapImage image, Stream stream)
        {
            image.BeginInit();
            // BeginInit must come before these settings and EndInit after them, since BitmapImage
            // accepts such changes only during initialization.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
        }

        /// <summary>
        /// For example, "Resources/ExitButton.png" gives
        /// "/solbeBex.Client.Presentation.Wpf;component/Resources/ExitButton.png".
        /// </summary>
        public static Uri CompileResourceString(string relativeUri)
        {
            return new Uri(string.Format("/solbeBex.Client.Presentation{0};component/{1}", DirtyHack, relativeUri), UriKind.RelativeOrAbsolute);
        }

        #region UIError

        public static bool ShowUIError(FrameworkElement element, string errorText)
        {
            var bind = new Binding()
                       {
                           RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                       };
            var rule = new HackRule(errorText);
            bind.ValidationRules.Add(rule);

            // The expression returned here is what Validation.MarkInvalid and ClearInvalid act on
            // below.
            var expr = element.SetBinding(DependencyErrorObject.CustomErrorProperty, bind);

            if (!String.IsNullOrEmpty(errorText))
            {
                // Добавляем шаблон для отображения ошибок валидации
                var validationTemplate = (ControlTemplate)element.TryFindResource("errorTemplate");
                // Without an errorTemplate resource in reach, the element keeps whatever error
                // template it already has.
                if (validationTemplate != null)
                    Validation.SetErrorTemplate(element, validationTemplate);

                Validation.MarkInvalid(expr, new ValidationError(rule, bind));
            }
            else
            {
                // A null or empty text clears the mark, so the same call both shows and removes
                // the error.
                Validation.ClearInvalid(expr);
            }

            return true;
        }

        #endregion


    }

    public class DependencyErrorObject : DependencyObject
    {
        /// <summary>
        /// It is registered on DependencyErrorObject but is set on other elements by ShowUIError,
        /// which WPF allows for any DependencyObject.
        /// </summary>
        public static readonly DependencyProperty CustomErrorProperty =
            DependencyProperty.Register("CustomError", typeof(string), typeof(DependencyErrorObject));

        public string CustomError
        {
            get { return (string)GetValue(CustomErrorProperty); }
            set { SetValue(CustomErrorProperty, value); }
        }
    }

    public class HackRule : ValidationRule
    {
        #region Constructors

        public HackRule(string errorText)
        {
            this.errorText = errorText;
        }

        #endregion

        #region Fields and properties

        private string errorText;

        #endregion

        #region Base overrides

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Fails every value, reporting the text given to the constructor.
            return new ValidationResult(false, errorText);
        }

        #endregion
    }


}
