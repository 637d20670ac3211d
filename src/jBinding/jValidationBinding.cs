/*
 * Makes the binding two-way and adds error tracking and display. ToData reads the element value
 * (or the pending JustChangedValue), runs ConvertBack, casts to the data property's type, writes
 * it to the data context, raises ToDataProcessed and refreshes group bindings; failures become a
 * stored _lastError or propagate, depending on the Notify flags. ProcessErrors ranks the stored
 * error, the data context's IDataError check and the ValidationRules, and passes the winner, or
 * null, to SetFirstError. SetFirstError raises change events and paints the element's border,
 * keeping the original brush in the static borderBrushCash so it can be restored once the error
 * clears.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using solbeBex.Client.Presentation.Common;
using solbeBex.Client.Presentation.Controls;
using solbeBex.Utility.Extensions;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;
using solbeBex.Client.Utility;
using System.Windows.Data;

#endregion

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// Validation rules written as the XAML content of the binding element are added to
    /// ValidationRules.
    /// </summary>
    [ContentProperty("ValidationRules")]
    public class jValidationBinding : jReadOnlyBinding, INotifyPropertyChanged
    {
        public jValidationBinding()
            : this(String.Empty, String.Empty)
        {
        }

        public jValidationBinding(String elementPropertyPath)
            : this(elementPropertyPath, String.Empty)
        {
        }

        /// <summary>
        /// Defaults: validation exceptions from the setter and IDataError results are reported;
        /// other setter exceptions propagate; errors are shown with red and orange borders.
        /// </summary>
        public jValidationBinding(String elementPropertyPath, String dataContextPropertyPath)
            : base(elementPropertyPath, dataContextPropertyPath)
        {
            this.ValidationRules = new List<jValidationRule>(2);
            this.NotifyOnSetterValidationException = true;
            this.NotifyOnSetterException = false;
            this.NotifyOnIDataErrorException = true;
            this.ShowError = true;
            this.ErrorBorderBrush = new SolidColorBrush(Colors.Red);
            this.WarningBorderBrush = new SolidColorBrush(new Color() { R = 255, G = 165, B = 0, A = 255 }); // orange 
        }

        public bool NotifyOnSetterValidationException { get; set; }
        public bool NotifyOnSetterException { get; set; }
        public bool NotifyOnIDataErrorException { get; set; }
        /// <summary>
        /// When false, an element that is collapsed, or has a collapsed ancestor, shows no error.
        /// </summary>
        public bool NotifyWhenInvisible { get; set; }

        public bool ShowError { get; set; }

        /// <summary>
        /// When true, every binding of the group, this one included, refreshes after a write.
        /// </summary>
        public bool UpdateGroupOnToData { get; set; }

        public List<jValidationRule> ValidationRules { get; set; }

        public Brush ErrorBorderBrush { get; set; }
        public Brush WarningBorderBrush { get; set; }


        /// <summary>
        /// Inside this class InvokeTargetValueChanged resolves to the method declared here, so a
        /// write raises ToDataProcessed, not FromDataProcessed.
        /// </summary>
        protected void SetSourceValueUpdate(Object val)
        {
            InvokeTargetValueChanged(val);
            ProcessGroupUpdate();
        }

        /// <summary>
        /// Both passes use one snapshot of the group. With UpdateGroupOnToData set, a binding
        /// marked UpdateTargetWhenGroupToData or Both is refreshed in both passes; only the second
        /// pass skips this binding.
        /// </summary>
        protected void ProcessGroupUpdate()
        {
            if (this.BaseControl != null)
            {
                var listOfBindings = this.BaseControl.GetjBindingByParentIsThisAndBindingGroup(BindingGroup).ToArray();
                if (UpdateGroupOnToData)
                {
                    foreach (var binding in listOfBindings)
                        binding.UpdateTarget();
                }
                foreach (var binding in
                    listOfBindings
                    .Where(b => b is jReadOnlyBinding && (((jReadOnlyBinding)b).UpdateGroupMode == GroupUpdateMode.UpdateTargetWhenGroupToData ||
                                                          ((jReadOnlyBinding)b).UpdateGroupMode == GroupUpdateMode.Both))
                    .ToArray())
                {
                    if (binding != this)
                        binding.UpdateTarget();
                }
            }
        }

        public event EventHandler<GenericEventArgs<Object>> ToDataProcessed;

        /// <summary>
        /// Hides the base method of the same name; SetTargetValueChanged, declared in
        /// jReadOnlyBinding, still calls the base one and raises FromDataProcessed.
        /// </summary>
        public void InvokeTargetValueChanged(Object val)
        {
            var handler = ToDataProcessed;
            if (handler != null)
                handler(this, new GenericEventArgs<Object>(val));
        }

        /// <summary>
        /// Static, so it is shared by every binding; it maps an element to the border brush it had
        /// before its first shown error, for restoring when the error clears.
        /// </summary>
        public static Dictionary<UIElement, Brush> borderBrushCash = new Dictionary<UIElement, Brush>(); 

        /// <summary>
        /// With no data context nothing is written and errors are not re-evaluated.
        /// </summary>
        internal override void ToData()
        {
            if (this.CurrentDataContext == null)
                return;
            try
            {
                Object convertedValue;
                try
                {
                    convertedValue = GetConvertedValueForSource();
                }
                catch (SomethingInvalidException exception)
                {
                    // 231 is the code GetConvertedValueForSource throws when the cast to
                    // SourceType fails, and it becomes an Error. Other SomethingInvalidExceptions,
                    // raised when there is no element or property, clear the stored error and skip
                    // the write.
                    if (exception.CustomData == 231)
                    {
                        throw new jValidationException(jValidationResultType.Error, "Неверное значение");
                    }
                    this._lastError = null;
                    return;
                }

                SetValueToData(convertedValue);
                _lastError = null;

                try
                {
                    SetSourceValueUpdate(convertedValue);
                }
                catch (Exception err)
                {
                    // The handler's exception is wrapped twice so the catch below can tell it
                    // apart from setter failures and rethrow it unwrapped.
                    throw new Exception("Exception occured during ToDataProcessed event. See inner exception", new SomethingInvalidException(err));
                }
            }
            catch (Exception ex)
            {
                // A jValidationException is recognised directly or one level inside another
                // exception.
                var err = ex.InnerException != null ? ex.InnerException as jValidationException : ex as jValidationException;

                if (err != null)
                {
                    if (NotifyOnSetterValidationException)
                        _lastError = err;
                    else
                        throw;
                }
                else
                {
                    // Rethrows the inner exception of the SomethingInvalidException built above,
                    // so ToDataProcessed handler failures propagate and no error is stored.
                    if (ex.InnerException is SomethingInvalidException)
                        throw ex.InnerException.InnerException;

                    // With NotifyOnSetterException, any other exception becomes an error carrying
                    // the inner message when there is one; otherwise only a FormatException is
                    // stored, and anything else propagates without reaching ProcessErrors.
                    if (NotifyOnSetterException)
                        _lastError = new jValidationException((ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    else if (ex is FormatException)
                        _lastError = new jValidationException(jValidationResultType.Error, "Входная строка имела неверный формат");
                    else
                        throw;
                }
            }

            // Reached after a successful write or a stored error.
            ProcessErrors();
        }

        protected virtual void SetValueToData(Object convertedValue)
        {
            CurrentDataContext.SetProperty(
                this.Path,
                convertedValue);
        }

        /// <summary>
        /// Reads the element property first, so a missing element or property throws even when a
        /// pending value exists. A JustChangedValue other than EventArgs.Empty replaces the reading
        /// and is reset, so it is used once. The value then goes through ConvertBack and the cast
        /// to SourceType.
        /// </summary>
        private Object GetConvertedValueForSource()
        {
            Object value;
            Object elementValue = GetElementProperty();
            if (JustChangedValue != EventArgs.Empty)
            {
                elementValue = JustChangedValue;
                JustChangedValue = EventArgs.Empty;
            }

            value = this.ConvertBack(elementValue);
            try
            {
                value = value.CastOrConvert(SourceType);
            }
            catch (Exception)
            {
                throw new SomethingInvalidException(231);

            }
            return value;
        }

        /// <summary>
        /// Clears the stored error after the base teardown without re-evaluating or repainting.
        /// </summary>
        public override void  Kill()
        {
 	        base.Kill();
            SetLastErrorNull();
        }

        private void SetLastErrorNull()
        {
            _lastError = null;
        }
        /// <summary>
        /// Re-evaluates errors against the new context.
        /// </summary>
        protected override void CurrentDataContextChanged(Object oldDataContext)
        {
            ProcessErrors();
        }

        /// <summary>
        /// Each property change on the data context re-ranks errors, since IDataError results may
        /// depend on other properties.
        /// </summary>
        protected override void dataContext_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            base.dataContext_PropertyChanged(sender, e);
            ProcessErrors();
        }

        /// <summary>
        /// Set by failed writes, by the FirstError setter and by FromData; it is one input to the
        /// ranking in ProcessErrors.
        /// </summary>
        protected jValidationException _lastError;
        /// <summary>
        /// The error currently shown, as chosen by ProcessErrors; null when there is none.
        /// </summary>
        protected jValidationException _firstError;

        protected bool IsAnyInTreeCollapsed()
        {
            return IsCollapsed(this.UIElement);

        }

        /// <summary>
        /// The element itself is checked as well as its visual ancestors.
        /// </summary>
        protected bool IsCollapsed(FrameworkElement el)
        {
            var elementAndAncestors = el.GetVisualAncestorsAndSelf();
            return elementAndAncestors.OfType<UIElement>().Any(element => element.Visibility == Visibility.Collapsed);
        }

        /// <summary>
        /// Ranking: an Error in _lastError wins at once, then an IDataError Error, then a rule
        /// Error. Otherwise the first warning wins, taken from _lastError, then IDataError, then
        /// the rules. The winner is thrown and caught below. With no element, a collapsed element
        /// (unless NotifyWhenInvisible is set) or nothing found, the shown error becomes null.
        /// </summary>
        protected void ProcessErrors()
        {
            if (this.UIElement != null)
            {
                if (!IsAnyInTreeCollapsed() || NotifyWhenInvisible)
                {
                    jValidationException warning = null;
                    try
                    {
                        bool errorWithLowerPriorityFound = false;
                        if (_lastError != null)
                        {
                            if (_lastError.Type == jValidationResultType.Warning)
                                warning = _lastError;
                            else
                                throw _lastError;
                        }

                        if (NotifyOnIDataErrorException)
                        {
                            var dataError = (this.CurrentDataContext as IDataError);
                            if (dataError != null)
                            {
                                try
                                {
                                    dataError.CheckError(this.Path);
                                }
                                catch (jValidationException iEx)
                                {
                                    if (iEx.Type == jValidationResultType.Error)
                                        throw;

                                    // A stored setter warning keeps its priority.
                                    if (warning == null)
                                        warning = iEx;
                                    errorWithLowerPriorityFound = true;
                                }
                            }
                        }

                        try
                        {
                            ProcessValidationRules();
                        }
                        catch (jValidationException iEx)
                        {
                            if (iEx.Type == jValidationResultType.Error)
                                throw;
                            
                            // A rule warning is used only when neither the stored error nor
                            // IDataError gave a warning.
                            if(warning == null && !errorWithLowerPriorityFound)
                                warning = iEx;
                        }


                        if (warning != null)
                            throw warning;
                    }
                    catch (jValidationException ex)
                    {
                        this.SetFirstError(ex);
                        return;
                    }
                }
            }
                    // Reached when there is no element, the element is hidden, or no error or
                    // warning was found.
                    this.SetFirstError(null);
        }

        /// <summary>
        /// Runs ValueFromTarget rules on the raw element value, which are skipped when the element
        /// or property is missing, then AfterConvert rules on the converted value. An Error is
        /// thrown at once; otherwise the first warning is thrown at the end. Calling
        /// GetConvertedValueForSource here also uses up any pending JustChangedValue.
        /// </summary>
        protected void ProcessValidationRules()
        {
            jValidationException warning = null;

            // ValueFromTarget

            object originalVal;
            bool originalValFound = true;
            try
            {
                originalVal = GetElementProperty();
            }
            catch(SomethingInvalidException)
            {
                originalVal = null;
                originalValFound = false;
            }

            if (originalValFound)
            {
                foreach (var rule in this.ValidationRules.Where(r => r.ValidationOrder == ValidationRuleOrder.ValueFromTarget).ToArray())
                {
                    try
                    {
                        rule.Validate(originalVal, CurrentDataContext);
                    }
                    catch (jValidationException ex)
                    {
                        if (ex.Type == jValidationResultType.Error)
                            throw;
                        else if (warning == null)
                            warning = ex;
                    }
                }
            }

            // AfterConvert

            object convertedVal;
            try
            {
                convertedVal = this.GetConvertedValueForSource();
            }
            catch (SomethingInvalidException)
            {
                // A failed conversion ends validation here, so AfterConvert rules do not run and
                // any warning from the first phase is not thrown.
                return;
            }


            foreach (var rule in this.ValidationRules.Where(r => r.ValidationOrder == ValidationRuleOrder.AfterConvert).ToArray())
            {
                try
                {
                    rule.Validate(convertedVal, CurrentDataContext);
                }
                catch (jValidationException ex)
                {
                    if (ex.Type == jValidationResultType.Error)
                        throw;
                    else if (warning == null)
                        warning = ex;
                }
            }


            if (warning != null)
                throw warning; 
        }

        /// <summary>
        /// Reads the shown error. Setting stores the value as _lastError and re-ranks, so the value
        /// read back can differ: a warning that is set is outranked by an IDataError Error.
        /// </summary>
        public jValidationException FirstError
        {
            get { return _firstError; }
            set
            {
                _lastError = value;
                ProcessErrors();
            }
        }

        /// <summary>
        /// If an error was pending, it becomes a warning saying the value was refreshed, because
        /// the element now shows data-context content.
        /// </summary>
        internal override void FromData()
        {
            base.FromData();
            if (_lastError != null)
            {
                _lastError = new jValidationException(jValidationResultType.Warning, "Внимание! Значение было обновлено");
            }
            ProcessErrors();
        }

        /// <summary>
        /// Compared by reference; events and repainting happen only when the shown error changes.
        /// </summary>
        public void SetFirstError(jValidationException exception)
        {
            if (exception != _firstError)
            {
                this._firstError = exception;
                InvokeFirstErrorChanged();
                if (ShowError)
                    ShowUIError();
            }
        }

        /// <summary>
        /// Only Control elements are painted. With an ErrorBorder ancestor, its tooltip and brush
        /// are set. Otherwise SLWPFSelector.ShowUIError is given the message only for Errors; when
        /// it returns false, the visual state and a border inside the template are set here. Any
        /// exception, including the one thrown for warnings it cannot show, is swallowed.
        /// </summary>
        protected void ShowUIError()
        {
            try
            {
                ErrorBorder errorBorder;
                var element = uiElement as Control;

                if (element == null)
                    return;

                errorBorder = uiElement.FindAncestor<ErrorBorder>(false);

                if (errorBorder != null)
                {
                    // The tooltip template is looked up by key in the resources of the base
                    // control's parent application container.
                    errorBorder.ToolTip.Template = this.BaseControl.ParentApplicationContainer.Resources["ValidationToolTipTemplate"] as ControlTemplate;

                    errorBorder.ToolTip.DataContext = _firstError;

                    lock (uiElement)
                    {
                        if (_firstError == null)
                        {
                            Brush cash;
                            if (borderBrushCash.TryGetValue(uiElement, out cash))
                            {
                                errorBorder.BorderBrush = cash;
                                borderBrushCash.Remove(uiElement);
                            }
                        }
                        else
                        {
                            // The original brush is saved only on the first error, so moving from
                            // a warning to an error still restores the brush from before either.
                            if (!borderBrushCash.ContainsKey(uiElement))
                                borderBrushCash.Add(uiElement, errorBorder.BorderBrush);

                            if (_firstError.Type == jValidationResultType.Error)
                                errorBorder.BorderBrush = ErrorBorderBrush;
                            else
                                errorBorder.BorderBrush = WarningBorderBrush;
                        }
                    }
                }
                else if (!SLWPFSelector.ShowUIError(element, _firstError != null && _firstError.Type == jValidationResultType.Error ? _firstError.Message : null))
                {
                    if (_firstError == null)
                    {
                        VisualStateManager.GoToState(element, "Valid", true);
                        try
                        {
                            // Clearing Validation.Errors may fail on some elements; any failure is
                            // ignored.
                            element.SetValue(System.Windows.Controls.Validation.ErrorsProperty, null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        VisualStateManager.GoToState(element, "InvalidUnfocused", true);
                    }
                    Border textBoxBorder;
                    try
                    {
                        // Tries the fourth child of the element's first visual child and falls
                        // back to its first child when there are fewer children.
                        textBoxBorder = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(uiElement, 0), 3) as Border;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        textBoxBorder = VisualTreeHelper.GetChild(uiElement, 0) as Border;
                    }
                    if (textBoxBorder != null)
                    {
                        lock (uiElement)
                        {
                            if (_firstError == null)
                            {
                                Brush cash;
                                if (borderBrushCash.TryGetValue(uiElement, out cash))
                                {
                                    textBoxBorder.BorderBrush = cash;
                                    borderBrushCash.Remove(uiElement);
                                }
                            }
                            else
                            {
                                if (!borderBrushCash.ContainsKey(uiElement))
                                    borderBrushCash.Add(uiElement, textBoxBorder.BorderBrush);
                                if (_firstError.Type == jValidationResultType.Error)
                                    textBoxBorder.BorderBrush = ErrorBorderBrush;
                                else
                                    textBoxBorder.BorderBrush = WarningBorderBrush;
                            }
                        }

                        var tip = textBoxBorder.GetValue(ToolTipService.ToolTipProperty) as ToolTip;
                        if (tip != null)
                        {
                            tip.Template = BaseControl.ParentApplicationContainer.Resources["ValidationToolTipTemplate"] as ControlTemplate;
                            tip.DataContext = _firstError;
                        }
                    }
                    else
                    {
                        var tip = element.GetValue(ToolTipService.ToolTipProperty) as ToolTip;
                        if (tip != null)
                        {
                            tip.Template = BaseControl.ParentApplicationContainer.Resources["ValidationToolTipTemplate"] as ControlTemplate;
                            tip.DataContext = _firstError;
                        }
                    }
                }
                else if (_firstError != null && _firstError.Type == jValidationResultType.Warning)
                {
                    // Thrown only to be swallowed by the catch below, so nothing is painted for
                    // such a warning.
                    throw new NotImplementedException("You tried to show warning, but it cannot be shown. Please use ErrorBorder control under this control");
                }
            }
            catch (Exception)
            {
            }
            
            
        }

        /// <summary>
        /// Throws SomethingInvalidException when the element or its property is missing; callers
        /// take that as no value to read.
        /// </summary>
        protected Object GetElementProperty()
        {
            if (uiElement == null)
                throw new SomethingInvalidException();

            if (uiElement.HasProperty(ElementPropertyPath) == false)
                throw new SomethingInvalidException();

            return uiElement.GetProperty(ElementPropertyPath);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler FirstErrorChanged;

        /// <summary>
        /// FirstErrorChanged is raised once, with e, and PropertyChanged for FirstError after it.
        /// </summary>
        public void InvokeFirstErrorChanged(EventArgs e)
        {
            var handler = FirstErrorChanged;
            if (handler != null) handler(this, e);
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null) propertyChanged(this, new PropertyChangedEventArgs("FirstError"));
        }

        /// <summary>
        /// Raises PropertyChanged for FirstError before FirstErrorChanged, the reverse of the
        /// public overload, and passes EventArgs.Empty.
        /// </summary>
        protected void InvokeFirstErrorChanged()
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs("FirstError"));
            var f = this.FirstErrorChanged;
            if (f != null) f(this, EventArgs.Empty);
        }

        /// <summary>
        /// Registers with the nearest BaseControl ancestor before the base binding runs, then
        /// evaluates errors so existing problems are shown at once.
        /// </summary>
        public override void Bind()
        {
            var parent = uiElement.FindAncestor<BaseControl.BaseControl>();
            if (parent != null)
                parent.BindToElementError(this);
            base.Bind();
            ProcessErrors();
        }

        /// <summary>
        /// Tears down in the reverse order of Bind, then clears the stored error and re-ranks, so
        /// only IDataError and rule results remain shown; the base control is then told its errors
        /// may have changed.
        /// </summary>
        internal override void Unbind()
        {
            base.Unbind();
            var parent = uiElement.FindAncestor<BaseControl.BaseControl>();
            if (parent != null)
                parent.UnBindToElementError(this);
            this.SetLastErrorNull();
            this.ProcessErrors();

            if (this.BaseControl != null)
                BaseControl.InvokeFirstErrorChanged(EventArgs.Empty);
        }
        public void Validate()
        {
            this.UpdateSource();
        }

        /// <summary>
        /// Static, so one dictionary is shared by every binding.
        /// </summary>
        public static readonly Dictionary<JBindingBase, FrameworkElement> BindControls = new Dictionary<JBindingBase, FrameworkElement>();

    }
}
