/*
 * Keeps binding and validation state for a user control by filtering a shared registry,
 * jValidationBinding.BindControls, which maps each JBindingBase to the FrameworkElement it was
 * attached to through the jBinding attached property. Bind, UpdateTarget, Validate and
 * GetFirstError select the registry entries whose BaseControl is this control, optionally narrowed
 * to one binding group, and act on them. Error changes from subscribed validation bindings and
 * from CustomError are funnelled into the single FirstErrorChanged event. Navigation and splash
 * calls are passed to the nearest ApplicationContainer ancestor, and unloading drops this
 * control's registry entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.jBinding;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.BaseControl
{
    /// <summary>
    /// Базовый класс отображаемы элементов пользовательского интерфейса
    /// </summary>
    public abstract class BaseControl : UserControl
    {
        /// <summary>
        /// Focus is deferred to the first layout pass instead of being set in the constructor, and
        /// unloading removes this control's entries from the shared registry.
        /// </summary>
        protected BaseControl()
        {
            _bountElements = new List<jValidationBinding>(10);
            Unloaded += (o, eventArgs) => KillAllBindings();
            LayoutUpdated += (sender, args) =>
                             {
                                 if (!_focused)
                                 {
                                     TrySetInitialFocus();
                                     // The flag is set even when no control was focused, so the
                                     // frequent later layout passes never retry.
                                     _focused = true;
                                 }
                             };
        }

        private bool _focused;

        private ApplicationContainer.ApplicationContainer _parentApplicationContainer;
        /// <summary>
        /// Gets родительский ApplicationContainer в котором отображен текущий элемент
        /// </summary>
        public virtual ApplicationContainer.ApplicationContainer ParentApplicationContainer
        {
            get
            {
                // The ancestor search runs once and its result is cached; if it yields null,
                // nothing is stored and each later access searches again.
                return _parentApplicationContainer ?? (_parentApplicationContainer = UIHelper.FindAncestor<ApplicationContainer.ApplicationContainer>(this));
            }
        }

        /// <summary>
        /// Like NavigateTo and the splash methods, this needs the ancestor lookup to succeed; with
        /// no ApplicationContainer above the control, the member access fails.
        /// </summary>
        public IMainFrame ParentContentContainer
        {
            get { return ParentApplicationContainer.ContentContainer; }
        }

        /// <summary>
        /// Gets or sets the title of the baseControl.
        /// </summary>
        /// <value>По умолчанию null</value>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Title.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(BaseControl), null);

        /// <summary>
        ///  Gets or sets the image used for the baseControl.
        /// </summary>
        ///<value>Значение по умолчанию - null.</value>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Icon.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(BaseControl), null);


        #region Methods
        /// <summary>
        /// Перейти к указанному элементу
        /// </summary>
        /// <param name="baseControl"></param>
        public void NavigateTo(BaseControl baseControl)
        {
            ParentApplicationContainer.ContentContainer.Navigate(baseControl);
        }

        public void ShowSplashScreen(object content)
        {
            ParentApplicationContainer.ShowSplashScreen(content);
        }

        public void HideSplashScreen()
        {
            ParentApplicationContainer.HideSplashScreen();
        }

#endregion

        internal void KillAllBindings()
        {
            // The matches are copied with ToArray before removal, because removing from the
            // registry while enumerating it would break the enumerator. Only the registry entries
            // go; the bindings themselves are not killed here.
            var bountToThisBindings = jValidationBinding.BindControls
                .Where(b => b.Key.BaseControl == this)
                .ToArray();
            foreach (var binding in bountToThisBindings)
            {
                jValidationBinding.BindControls.Remove(binding.Key);
            }
        }

        /// <summary>
        /// Runs once, from the first LayoutUpdated. Override GetControlForInitialFocus to choose
        /// the target, or override this method to change how focus is given.
        /// </summary>
        protected virtual void TrySetInitialFocus()
        {
            var ctrl = GetControlForInitialFocus();
            if (ctrl != null)
            {
                ctrl.Focus();
            }
        }

        #region Manage jBinding
        /// <summary>
        /// Принудительно обновить значения в 
        /// в свойства по привязкам
        /// </summary>
        public void UpdateTarget()
        {
            // Covers every binding registered for this control, whatever its group.
            foreach (var binding in GetjBindingByParentIsThis())
            {
                binding.UpdateTarget();
            }
        }

        /// <summary>
        /// The group is matched with string equality, so passing null reaches only ungrouped
        /// bindings, unlike GetFirstError(null), which covers all of them.
        /// </summary>
        public void UpdateTarget(string bindingGroupName)
        {
            foreach (var binding in GetjBindingByParentIsThisAndBindingGroup(bindingGroupName))
            {
                binding.UpdateTarget();
            }
        }


        /// <summary>
        /// Обязательно необходимо вызвать, что бы все проверки были выполнены. 
        /// Выполняет проверку всех привязок проверки этого BaseControl.
        /// </summary>
        public void Validate()
        {
            // ValidateElement passes over plain read-only bindings. Only jValidationBinding
            // instances run their checks, and those checks feed the FirstError values that
            // GetFirstError reads.
            foreach (var b in GetjBindingByParentIsThis())
            {
                ValidateElement(b);
            }
        }

        public void Validate(string bindingGroupName)
        {
            foreach (var b in GetjBindingByParentIsThisAndBindingGroup(bindingGroupName))
            {
                ValidateElement(b);
            }
        }

        private void ValidateElement(JBindingBase binding)
        {
            var validationBinding = binding as jValidationBinding;
            if (validationBinding != null)
            {
                validationBinding.Validate();
            }
        }

        /// <summary>
        /// Привязывает все элементы, у которых определено BaseControl.jBinding
        /// </summary>
        public void Bind()
        {
            //удаляются привязки, элементы которых не находятся внутри этого BaseControl
            foreach (var b in GetjBindingByParentIsThis().ToArray()/*помогает избежать исключения при изменении коллекции во время перебора*/)
            {
                // Entries whose UIElement is no longer inside this control are dropped first, so
                // only elements still within it get bound.
                if (!UIHelper.IsImplicitParent(b.UIElement, this, true))
                {
                    jValidationBinding.BindControls.Remove(b);
                }
            }
            //привязываем все жестко
            foreach (var binding in GetjBindingByParentIsThis())
            {
                binding.Bind();
            }

            // Raised once, after all bindings are bound, so listeners re-read IsValid and
            // GetFirstError against the new state.
            InvokeFirstErrorChanged(EventArgs.Empty);
        }

        public void Bind(string bindingGroupName)
        {
            // Same pruning and binding as Bind(), limited to one group; entries outside the group
            // stay even if their element has left the control.
            foreach (var b in GetjBindingByParentIsThisAndBindingGroup(bindingGroupName).ToArray()/*помогает избежать исключения при изменении коллекции во время перебора*/)
            {
                if (!UIHelper.IsImplicitParent(b.UIElement, this, true))
                {
                    jValidationBinding.BindControls.Remove(b);
                }
            }
            //привязываем все жестко
            foreach (var binding in GetjBindingByParentIsThisAndBindingGroup(bindingGroupName))
            {
                binding.Bind();
            }

            InvokeFirstErrorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Holds the validation bindings whose FirstErrorChanged is forwarded to this control. The
        /// Contains check keeps a binding from being subscribed twice, which would raise
        /// FirstErrorChanged twice per change.
        /// </summary>
        readonly List<jValidationBinding> _bountElements;

        internal void BindToElementError(jValidationBinding binding)
        {
            if (binding != null && !_bountElements.Contains(binding))
            {
                _bountElements.Add(binding);
                binding.FirstErrorChanged += InvokeErrorsChanged;
            }
        }

        internal void UnBindToElementError(jValidationBinding binding)
        {
            // A null or unknown binding is ignored, so repeated unbind calls do no harm.
            if (binding != null && _bountElements.Contains(binding))
            {
                _bountElements.Remove(binding);
                binding.FirstErrorChanged -= InvokeErrorsChanged;
            }
        }
        public string CustomError
        {
            get { return (string)GetValue(CustomErrorProperty); }
            set { SetValue(CustomErrorProperty, value); }
        }

        public static readonly DependencyProperty CustomErrorProperty =
            DependencyProperty.Register("CustomError", typeof(string), typeof(BaseControl), new PropertyMetadata(CustomError_Changed));

        /// <summary>
        /// Any change to CustomError, including clearing it, raises FirstErrorChanged so that
        /// listeners see the new validity.
        /// </summary>
        private static void CustomError_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var baseControl = d as BaseControl;
            if (baseControl != null)
            {
                baseControl.InvokeErrorsChanged(baseControl, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Определяет, есть ли в данный момент ошибки.
        /// </summary>
        /// <returns>
        /// true, если в BaseControl нет ошибок проверки достоверности; в противном случае — false.
        /// </returns>
        public bool IsValid
        {
            // An empty message counts as no error. For example, CustomError "x" makes
            // GetFirstError return "x" and IsValid false; with no CustomError and no Error-typed
            // FirstError, the result is null and IsValid is true.
            get { return string.IsNullOrEmpty(GetFirstError()); }
        }

        /// <summary>
        /// Определяет, есть ли в данный момент ошибки.
        /// </summary>
        /// <returns>
        /// true, если в BaseControl есть хотя бы одна ошибка проверки достоверности; в противном случае — false.
        /// </returns>
        public bool HasErrors
        {
            get { return !IsValid; }
        }

        public string GetFirstError()
        {
            return GetFirstError(null);
        }

        public string GetFirstError(string bindingGroupName)
        {
            // CustomError takes priority over every binding error; while it is set, the bindings
            // are not consulted.
            if (!string.IsNullOrEmpty(CustomError))
            {
                return CustomError;
            }
            // Null selects all of this control's bindings; any other value, including an empty
            // string, must equal BindingGroup exactly.
            var bdQuery = bindingGroupName == null ? GetjBindingByParentIsThis() : GetjBindingByParentIsThisAndBindingGroup(bindingGroupName);

            // Only a FirstError of type Error counts, so other result types leave the control
            // valid. The first match in registry order supplies the message.
            var invalidbd = bdQuery
                .Where(b => b is jValidationBinding)
                .FirstOrDefault(b => ((jValidationBinding)b).FirstError != null && ((jValidationBinding)b).FirstError.Type == jValidationResultType.Error);
            return invalidbd == null ? null : ((jValidationBinding)invalidbd).FirstError.Message;
        }

        private EventHandler _firstErrorChanged
            ;

        /// <summary>
        /// Lock-free accessors. Each one reads the current delegate, builds the combined or reduced
        /// list, and publishes it with CompareExchange only if no other thread changed the field in
        /// the meantime. Otherwise it loops and retries, so concurrent add and remove calls don't
        /// lose handlers.
        /// </summary>
        public event EventHandler FirstErrorChanged
        {
            add
            {
                EventHandler currentHandler;
                do
                {
                    currentHandler = _firstErrorChanged;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(currentHandler, value);
                    if (System.Threading.Interlocked.CompareExchange(ref _firstErrorChanged, newHandler, currentHandler) == currentHandler)
                        break;
                }
                while (true);
            }
            remove
            {
                EventHandler currentHandler;
                do
                {
                    currentHandler = _firstErrorChanged;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(currentHandler, value);
                    if (System.Threading.Interlocked.CompareExchange(ref _firstErrorChanged, newHandler, currentHandler) == currentHandler)
                        break;
                }
                while (true);
            }
        }

        public void InvokeFirstErrorChanged(EventArgs e)
        {
            // The handler list is copied to a local, so a concurrent remove that empties the field
            // between the null check and the call can't lead to a call on null.
            var temp = _firstErrorChanged;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Has the EventHandler shape so it can be subscribed directly to each binding's
        /// FirstErrorChanged. The binding's sender and args are dropped, and the event is raised
        /// again with this control as the sender.
        /// </summary>
        protected virtual void InvokeErrorsChanged(object sender, EventArgs eventArgs)
        {
            InvokeFirstErrorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Both queries are lazy over the live registry and re-read it on each enumeration. Callers
        /// that change the registry while iterating must copy first, as Bind does with ToArray.
        /// </summary>
        public IEnumerable<JBindingBase> GetjBindingByParentIsThis()
        {
            return jValidationBinding.BindControls
                .Where(bc => bc.Key.BaseControl == this)
                .Select(bc => bc.Key);
        }

        public IEnumerable<JBindingBase> GetjBindingByParentIsThisAndBindingGroup(string bindingGroupName)
        {
            return jValidationBinding.BindControls
                .Where(bc => bc.Key.BaseControl == this && bc.Key.BindingGroup == bindingGroupName)
                .Select(bc => bc.Key);
        }

        #region AttachProperty jBinding
        /// <summary>
        /// Setting jBinding in XAML or code lands in jBindingChanged, which registers the binding.
        /// The other members read the registry, not this property's stored value.
        /// </summary>
        public static readonly DependencyProperty jBindingProperty =
            DependencyProperty.RegisterAttached("jBinding", typeof(JBindingBase), typeof(BaseControl), new PropertyMetadata(null, jBindingChanged));

        private static void jBindingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The replaced binding, or each member of a replaced collection, is killed, which takes
            // it out of the registry; a null value only clears.
            var oldBinding = (JBindingBase)dependencyPropertyChangedEventArgs.OldValue;
            if (oldBinding is jBindingCollection)
                foreach (var binding in ((jBindingCollection)oldBinding).Bindings)
                    binding.Kill();
            else if (oldBinding != null)
                oldBinding.Kill();
            if (dependencyPropertyChangedEventArgs.NewValue == null)
                return;
            // The target must be a FrameworkElement; attaching to any other DependencyObject fails
            // on this cast.
            SetjBinding((FrameworkElement)dependencyObject, (JBindingBase)dependencyPropertyChangedEventArgs.NewValue);
        }

        /// <summary>
        /// Устанавливает jBindingBase указанному элементу FrameworkElement, который будет выступать элементом целевым (ElementPropertyPath)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bindingBase"></param>
        public static void SetjBinding(FrameworkElement element, JBindingBase bindingBase)
        {
            // A collection is flattened one level: each member is registered against the same
            // element, and the collection itself never enters the registry. A nested collection
            // throws, and any members before it stay registered.
            if (bindingBase is jBindingCollection)
            {
                var jbindingBaseCollection = (jBindingCollection)bindingBase;
                
                //вложенные коллекции не поддерживаются
                foreach (var th in jbindingBaseCollection.Bindings)
                {
                    if (th is jBindingCollection)
                    {
                        throw new InvalidOperationException("jBindingCollection не может содержать другую коллекцию jBindingBase");
                    }
                    SetjBinding(element, th);
                }
                return;
            }

            // The binding is the registry key and the element is its value; Bind later prunes by
            // the UIElement set just below.
            jValidationBinding.BindControls.Add(bindingBase, element);
            //обязательно установить UIElement
            bindingBase.UIElement = element;
        }

        public static JBindingBase GetjBinding(FrameworkElement element)
        {
            // Searches by element. Because only collection members are registered, this returns a
            // member rather than the collection, and when nothing matches the default pair yields
            // null.
            var kvPair = jValidationBinding.BindControls.FirstOrDefault(b => b.Value == element);
            return kvPair.Key;
        }
        #endregion


        #endregion

        /// <summary>
        /// The default of null means no focus is set after the first layout.
        /// </summary>
        public virtual Control GetControlForInitialFocus()
        {
            return null;
        }
    }
}
