/*
 * Links one property of a WPF element, named by ElementPropertyPath, to a possibly dotted Path in
 * that element's data context. The reading and writing of values is left to the FromData and
 * ToData overrides. Assigning UIElement subscribes element events chosen by Mode and by the
 * element's type. Key-up, focus loss, clicks, date changes and selection changes call ToData,
 * while Loaded and DataContextChanged call Bind, which takes the element's DataContext and calls
 * FromData. Setting CurrentDataContext subscribes PropertyChanged on each notifying object along
 * Path and records it in HandlingContext; a matching change calls FromData through UpdateTarget.
 */
namespace solbeBex.Client.Presentation.jBinding
{
	using System;
	using System.Windows;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Controls;
	using Client.Presentation.BaseControl;
	using System.Windows.Input;
	using System.Linq;
	using Client.Presentation.Common;
	using System.Windows.Markup;
	using solbeBex.Client.Utility;
	using solbeBex.Utility.Extensions;
	using System.Windows.Controls.Primitives;


	public class JBindingBase : DependencyObject
	{
		/// <summary>
		/// BindingGroup starts as an empty string rather than null; ElementPropertyPath may be
		/// passed empty and is then derived from the element's type when UIElement is set.
		/// </summary>
		protected JBindingBase(string elementPropertyPath, string dataContextPropertyPath)
		{
			ElementPropertyPath = elementPropertyPath;
			Path = dataContextPropertyPath;
			BindingGroup = string.Empty;
		}

		private BaseControl _baseControl;
		internal protected BaseControl BaseControl
		{
			get
			{
				// The ancestor is found lazily by walking up from the element and then cached.
				// While no element is set or no ancestor is found, null is returned and the search
				// runs again on the next read. Kill clears the cache.
				if (_baseControl == null && uiElement != null)
					_baseControl = UIHelper.FindAncestor<BaseControl>(uiElement);
				return _baseControl;
			}
		}

		#region виртуальные методы для переопределения в jBinding.cs

		public string ElementPropertyPath { get; set; }
		public string Path { get; set; }
		public string BindingGroup { get; set; }

		private jBindingTriggerMode? _mode = null;
		public jBindingTriggerMode Mode
		{
			// Reads as OnKeyUpAndLostFocus while unset, but SetEventHandlers stores a real value
			// on first attach, and for a Selector that value is OnUpdateCall.
			get { return _mode ?? jBindingTriggerMode.OnKeyUpAndLostFocus; }
			set
			{
				// Handlers must be removed under the old mode before it changes, because
				// RemoveEventHandlers picks which events to detach from the current Mode;
				// reversing the order would leave the old KeyUp or LostFocus handlers attached.
				RemoveEventHandlers();
				_mode = value;
				SetEventHandlers();
			}
		}

		protected FrameworkElement uiElement;
		public virtual FrameworkElement UIElement
		{
			get { return uiElement; }
			set
			{
				// The path is derived from the new value only when none was given, so an explicit
				// path always wins.
				if (string.IsNullOrEmpty(ElementPropertyPath))
					ElementPropertyPath = GetDefaultElementPropertyPath(value);

				// Detaches from the old element before the field is replaced, because
				// RemoveEventHandlers works on uiElement.
				RemoveEventHandlers();

				uiElement = value;

				SetEventHandlers();

				if (value != null)
				{
					// An element bound to Visibility starts collapsed, and one bound to IsEnabled
					// starts disabled, before any value has been read from the data.
					if(this.ElementPropertyPath == "Visibility")
						value.Visibility = Visibility.Collapsed;

					if(this.ElementPropertyPath == "IsEnabled" && value is Control)
						((Control)value).IsEnabled = false;

				}
			}
		}

		/// <summary>
		/// Raised with a null sender and the element in Parameter1; a handler names the property in
		/// Parameter2, and a non-empty Parameter2 left after all handlers have run overrides every
		/// built-in rule.
		/// </summary>
		public static event EventHandler<GenericEventArgs2<FrameworkElement,string>> ProvideDefaultProperty;
		private static void InvokeProvideDefaultProperty(GenericEventArgs2<FrameworkElement,string> e)
		{
			var handler = ProvideDefaultProperty;
			if (handler != null) handler(null, e);
		}


		protected virtual string GetDefaultElementPropertyPath(FrameworkElement element)
		{

			// найдем в событие хотя бы один способ получить значение для пропетри элемента по умолчанию
			var e = new GenericEventArgs2<FrameworkElement,string>(element, string.Empty);
			InvokeProvideDefaultProperty(e);
			if (!string.IsNullOrEmpty(e.Parameter2))
				return e.Parameter2;

			#region известные готовые 
			
			// Order matters: CheckBox and RadioButton derive from ButtonBase, so they are tested
			// first and get IsChecked rather than Content. Any Selector, such as a ComboBox or
			// ListBox, gets SelectedValue.
			if (element is TextBox) return "Text";
			if (element is TextBlock) return "Text";
			if (element is  Selector) return "SelectedValue";
			if (element is CheckBox) return "IsChecked";
			if (element is RadioButton) return "IsChecked";
			if (element is DatePicker) return "SelectedDate";
			if (element is ButtonBase) return "Content";
			if (element is Image) return "Source";

			#endregion

			#region думаем
			// The remaining fallbacks run in turn: the platform helper, then an inherited
			// ContentProperty attribute with a non-empty name, then the first property among the
			// type's default members.
			var defaultElementPath = SLWPFSelector.GetDefaultElementPath(element);
			if (defaultElementPath != null)
				return defaultElementPath;

			Type elementType = element.GetType();
			var attribute = elementType.GetCustomAttributes(typeof(ContentPropertyAttribute), true).SingleOrDefault();
			if(attribute != null)
			{
				var name = ((ContentPropertyAttribute) attribute).Name;
				if (!string.IsNullOrEmpty(name))
					return name;
			}

			foreach (var memInfo in elementType.GetDefaultMembers())
			{
				if(memInfo.MemberType == MemberTypes.Property)
				{
					var name = memInfo.Name;
					if (!string.IsNullOrEmpty(name))
						return name;
				}
			}

			#endregion

			// When no rule matches, a running application fails at once with the type's name,
			// while the designer gets null.
			if(element != null && !DesignerProperties.GetIsInDesignMode(element))
				throw new NotImplementedException("You have to provide ProvideDefaultProperty event for " + elementType.FullName);

			return null;
		}

		/// <summary>
		/// Bind runs on every Loaded, so an element that is unloaded and loaded again rereads its
		/// data context; the designer is skipped.
		/// </summary>
		private void onUiElement_Loaded(object sender, RoutedEventArgs e)
		{
			if (UIElement != null && !DesignerProperties.GetIsInDesignMode(UIElement))
			{
				Bind();
			}
		}

		private void onUIElement_Unloaded(object sender, RoutedEventArgs e)
		{
			//то, что при этом контрол не перестает биндиццо - ответственность разработчика.
			if (UIElement != null)
			{
				if(!DesignerProperties.GetIsInDesignMode(UIElement))
				{}
			}
		}

		/// <summary>
		/// Holds the value last passed to ProcessValueToData for the ToData override. It starts as
		/// EventArgs.Empty, which differs from the null pushed when a selection is cleared.
		/// </summary>
		protected object JustChangedValue = EventArgs.Empty;

		internal virtual void FromData() { }
		internal virtual void ToData() { }

		/// <summary>
		/// Maps each notifier this binding subscribed to the rest of Path it watches. For Path
		/// "Order.Customer.Name", the context maps to the whole path, its Order to "Customer.Name"
		/// and that Customer to "Name".
		/// </summary>
		protected Dictionary<INotifyPropertyChanged, string> HandlingContext = new Dictionary<INotifyPropertyChanged, string>();

		/// <summary>
		/// Must keep mirroring SetEventHandlers event for event. It also detaches Loaded, Unloaded
		/// and DataContextChanged, and tells HandleSetAndRemoveEventHandlers subscribers with
		/// false.
		/// </summary>
		private void RemoveEventHandlers()
		{
			if (uiElement != null)
			{
				switch (Mode)
				{
					case jBindingTriggerMode.OnKeyUpAndLostFocus:
						uiElement.KeyUp -= Element_KeyUp;
						uiElement.LostFocus -= Element_FocusChanged;
						break;
					case jBindingTriggerMode.OnFocusChanged:
						uiElement.LostFocus -= Element_FocusChanged;
						break;
				}

				if (uiElement is Selector)
				{
					var cmbBox = (Selector)uiElement;
					cmbBox.SelectionChanged -= ElementAsSelector_SelectionChanged;
				}

				if (uiElement is ButtonBase)
				{
					var btn = (ButtonBase)uiElement;
					btn.Click -= Element_MouseClick;
				}

				if (uiElement is DatePicker)
				{
					var datePicker = (DatePicker)uiElement;
					datePicker.SelectedDateChanged -= Element_SelectedDateChanged;
				}

				uiElement.Loaded -= onUiElement_Loaded;
				uiElement.Unloaded -= onUIElement_Unloaded;

				uiElement.DataContextChanged -= UiElementOnDataContextChanged;

				InvokeSetEventHandler(uiElement, false, this);
			}
		}

		/// <summary>
		/// A new DataContext on the element rebinds at once, which resubscribes the data chain and
		/// refreshes the element.
		/// </summary>
		private void UiElementOnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			Bind();
		}


		private void SetEventHandlers()
		{
			if (uiElement != null)
			{
				// The default mode is fixed on first attach. A Selector gets OnUpdateCall, which
				// adds no key or focus handlers, so it pushes to the data only through
				// SelectionChanged or explicit UpdateSource calls.
				if (!_mode.HasValue)
				{
					if (this.UIElement is Selector)
						_mode = jBindingTriggerMode.OnUpdateCall;
					else
						_mode = jBindingTriggerMode.OnKeyUpAndLostFocus;
				}

				switch (Mode)
				{
					case jBindingTriggerMode.OnKeyUpAndLostFocus:
						uiElement.KeyUp += Element_KeyUp;
						uiElement.LostFocus += Element_FocusChanged;
						break;
					case jBindingTriggerMode.OnFocusChanged:
						uiElement.LostFocus += Element_FocusChanged;
						break;
				}

				if (uiElement is Selector)
				{
					var cmbBox = (Selector)uiElement;
					cmbBox.SelectionChanged += ElementAsSelector_SelectionChanged;
				}

				if (uiElement is ButtonBase)
				{
					var btn = (ButtonBase)uiElement;
					btn.Click += Element_MouseClick;
				}

				if (uiElement is DatePicker)
				{
					var datePicker = (DatePicker)uiElement;
					datePicker.SelectedDateChanged += Element_SelectedDateChanged;
				}

				uiElement.Loaded += onUiElement_Loaded;
				uiElement.Unloaded += onUIElement_Unloaded;

				uiElement.DataContextChanged += UiElementOnDataContextChanged;

				InvokeSetEventHandler(uiElement, true, this);
			}
		}

		/// <summary>
		/// Static hook raised after this binding attaches (true) or detaches (false) its own
		/// handlers, so subscribers can add or remove matching handlers on the same element.
		/// </summary>
		public static event Action<UIElement, bool, JBindingBase> HandleSetAndRemoveEventHandlers;

		private static void InvokeSetEventHandler(UIElement uiElement, bool isSubscribeOrUnsubsribe, JBindingBase jBindingBase)
		{
			var handler = HandleSetAndRemoveEventHandlers;
			if (handler != null) handler(uiElement, isSubscribeOrUnsubsribe, jBindingBase);
		}

		private void Element_MouseClick(object sender, RoutedEventArgs e)
		{
			ToData();
		}


		private void Element_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			ToData();
		}

		private void ElementAsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// With no added items, for example when the selection is cleared, null is pushed to
			// the data.
			var sel = (Selector)sender;
			// The pushed value is the first added item's property named by SelectedValuePath, and
			// an empty SelectedValuePath makes GetProperty return the item itself. For an item
			// whose Id is 7 with SelectedValuePath "Id", 7 goes to the data.
			var value = e.AddedItems.Count == 0 ? null : e.AddedItems[0].GetProperty(sel.SelectedValuePath);
			ProcessValueToData(value);
		}

		public void ProcessValueToData(object value)
		{
			// The value is stored before ToData runs so the override can use it instead of reading
			// the element.
			JustChangedValue = value;
			ToData();
		}

		private void Element_FocusChanged(object sender, RoutedEventArgs e)
		{
			ToData();
		}

		private void Element_KeyUp(object sender, KeyEventArgs e)
		{
			ToData();
		}

		public void UpdateSource()
		{
			ToData();
		}

		public void UpdateTarget()
		{
			FromData();
		}

		public virtual void Bind()
		{
			if (uiElement != null)
			{
				// A null DataContext on the element keeps the previous context, so FromData still
				// reads from that context.
				if (uiElement.DataContext != null)
					CurrentDataContext = uiElement.DataContext;

				FromData();
			}
		}
		
		public virtual void Kill()
		{
			// Unbind drops the data subscriptions, the binding then leaves
			// jValidationBinding.BindControls, the cached ancestor is cleared, and setting
			// UIElement to null detaches every element handler before FromData runs.
			Unbind();
			jValidationBinding.BindControls.Remove(this);
			_baseControl = null;
			UIElement = null;
			FromData();
		}

		internal virtual void Unbind()
		{
			if (uiElement != null)
			{
				CurrentDataContext = null;
			}
		}

		#endregion виртуальные методы для переопределения в jBinding.cs

		#region работа с контекстом

		internal object CurrentDataContext
		{
			get
			{
				return _currentDataContext;
			}
			// Unsubscribes the old chain along the current Path before storing the new context,
			// then subscribes the new chain and reports the old context to
			// CurrentDataContextChanged. Setting null only unsubscribes.
			set
			{
				var oldDataContext = _currentDataContext;
				RemoveHandlerForPropertyChangedEvent();
				_currentDataContext = value;
				SetHandlerForPropertyChangedEvent();
				CurrentDataContextChanged(oldDataContext);
			}
		}
		private object _currentDataContext;

		protected virtual void CurrentDataContextChanged(object oldDataContext)
		{ }


		private void SetHandlerForPropertyChangedEvent()
		{
			if (_currentDataContext != null)
				BindPropertyChanged(_currentDataContext, Path);
		}

		/// <summary>
		/// Subscribes the object, then recurses on the value of the first segment with the rest of
		/// the path: "A.B" subscribes the context with "A.B" and its A with "B". A null value ends
		/// the chain quietly when one segment remains after it; with more segments, the property
		/// lookup on null throws. Reaching the same notifier twice makes Add throw.
		/// </summary>
		private void BindPropertyChanged(object currentDataContext, string path)
		{
			if (path == null) path = string.Empty;
			SimpleBindPropertyChanged(currentDataContext, path);

			int delimiterPos = path.IndexOf(".");
			if (delimiterPos == -1)
				return;

			string intermediateProperty = path.Substring(0, delimiterPos);
			var newObj = currentDataContext.GetProperty(intermediateProperty);
			string newProperty = path.Substring(delimiterPos + 1);
			BindPropertyChanged(newObj, newProperty);
		}

		private void SimpleBindPropertyChanged(object currentDataContext, string path)
		{
			var currentDataContextNotifyPropertyChanged = currentDataContext as INotifyPropertyChanged;
			if (currentDataContextNotifyPropertyChanged != null)
			{
				currentDataContextNotifyPropertyChanged.PropertyChanged += dataContext_PropertyChanging;
				HandlingContext.Add(currentDataContextNotifyPropertyChanged, path);
			}
		}

		/// <summary>
		/// This must walk the same chain as BindPropertyChanged. An intermediate value replaced with
		/// notice is subscribed again at once in dataContext_PropertyChanging; one replaced without
		/// notice leaves the old objects subscribed.
		/// </summary>
		private void UnbindPropertyChanged(object currentDataContext, string path)
		{
			if (path == null) path = string.Empty;
			SimpleUnbindPropertyChanged(currentDataContext, path);

			int delimiterPos = path.IndexOf(".");
			if (delimiterPos == -1)
				return;

			string intermediateProperty = path.Substring(0, delimiterPos);
			var newObj = currentDataContext.GetProperty(intermediateProperty);
			string newProperty = path.Substring(delimiterPos + 1);
			UnbindPropertyChanged(newObj, newProperty);
		}

		private void SimpleUnbindPropertyChanged(object currentDataContext, string path)
		{
			var currentDataContextNotifyPropertyChanged = currentDataContext as INotifyPropertyChanged;
			if (currentDataContextNotifyPropertyChanged != null)
			{
				currentDataContextNotifyPropertyChanged.PropertyChanged -= dataContext_PropertyChanging;
				HandlingContext.Remove(currentDataContextNotifyPropertyChanged);
			}
		}

		private void RemoveHandlerForPropertyChangedEvent()
		{
			if (_currentDataContext != null)
				UnbindPropertyChanged(_currentDataContext, Path);
		}

		/// <summary>
		/// Reacts when the watched remaining path equals the property name, when the path is empty
		/// (any change), or when the property is an earlier step of a dotted path: for "A.B" a new A
		/// replaces the old one, so the chain is released and subscribed again before the target
		/// is refreshed.
		/// </summary>
		private void dataContext_PropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			string path;
			var notifier = sender as INotifyPropertyChanged;
			if (notifier != null && HandlingContext.TryGetValue(notifier, out path))
			{
				// Ordinal prefix test: with path "Customer.Name", a change of Customer on this
				// notifier counts as a replacement, but a change of CustomerId does not, because
				// the dot must follow. A notice with an empty or null property name matches only
				// an empty path.
				var intermediateReplaced = path.StartsWith(e.PropertyName + ".", StringComparison.Ordinal);
				if (intermediateReplaced)
				{
					// Keys are copied first because SimpleUnbindPropertyChanged removes entries
					// from the dictionary being walked. The whole chain is then rebuilt from the
					// current context, so the new intermediate object is watched.
					foreach (var subscribed in HandlingContext.Keys.ToArray())
						SimpleUnbindPropertyChanged(subscribed, null);
					SetHandlerForPropertyChangedEvent();
				}
				if (path == e.PropertyName || string.IsNullOrEmpty(path) || intermediateReplaced)
				{
					// Listeners of DataContextPropertyChanged hear the change before the element
					// is refreshed.
					InvokeDataContextPropertyChanged(sender, e);
					dataContext_PropertyChanged(sender, e);
				}
			}
		}

		/// <summary>
		/// The default reaction rereads the data into the element through UpdateTarget; overrides
		/// can replace it.
		/// </summary>
		protected virtual void dataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateTarget();
		}

		public event EventHandler<PropertyChangedEventArgs> DataContextPropertyChanged;

		protected void InvokeDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var handler = DataContextPropertyChanged;
			if (handler != null) handler(sender, e);
		}

		#endregion работа с контекстом
	}
}
