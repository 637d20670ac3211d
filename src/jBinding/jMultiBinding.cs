using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter;

namespace solbeBex.Client.Presentation.jBinding
{
    /// <Description>только извлечение. не может обновлять привязку.
    /// значение вычисляется из привязок коллекции Bindings с помощью MultiConverter
    /// </Description>
    [ContentProperty("Bindings")]
    public class jMultiBinding : jReadOnlyBinding
    {
        #region Constructor
        /// <summary>
        /// The parameterless constructor forwards a null element property path, so the base class
        /// decides which target property is used.
        /// </summary>
        public jMultiBinding()
            : this(null)
        {
        }

        public jMultiBinding(string elementPropertyPath)
            : base(elementPropertyPath, null)
        {
            //инициализирую коллекцию привязок
            Bindings = new List<jReadOnlyBinding>(2);
        }
        #endregion

        /// <summary>
        ///  Gets or sets the IMultiConverter представитель сконвертировать привязки, установленные в коллекции Bindings.
        /// </summary>
        /// <value>На значение свойства по умолчанию является null.</value>
        public IMultiConverter MultiConverter { get; set; }

        /// <summary>
        /// Gets or sets the привязки, используемых этим jMultiBinding.
        /// </summary>
        /// <value>На значение свойства по умолчанию является пустая коллекция.</value>
        public List<jReadOnlyBinding> Bindings { get; set; }

        /// <summary>
        /// Извлекает значение из установленных привязок в Bindings коллекции
        /// </summary>
        /// <returns></returns>
        public override object GetValueForTarget()
        {
            //если не установлен конвертер - бессмысленно делать вычисления
            if (MultiConverter == null)
            {
                // Without a converter the child values have nothing to be combined into, so the
                // call fails at once and does not return an uncombined value.
                throw new System.NotImplementedException("Необходимо указать MultiConverter");
            }

            //получаю массив значений в соответствии с порядком привязок
            var values = Bindings.Select(b => b.GetValueForTarget()).ToArray();
            // The values array keeps the same order as Bindings, so the converter may rely on
            // position: for two children, values[0] comes from the first one added.
            return MultiConverter.Convert(values);
        }

        internal override void Unbind()
        {
            //отвязываю каждый дочерний
            foreach (var b in Bindings)
            {
                // Each call to UpdateOnChildrenDataContextChanged makes a new delegate, so this
                // removal does not match the handler added in Bind and that subscription stays in
                // place.
                b.FromDataProcessed -= UpdateOnChildrenDataContextChanged();
                b.Unbind();
            }
            // After the children are detached, the combined value is computed once more.
            FromData();//для калькуляции значения
        }

        /// <summary>
        /// для функционирования всех связанных свойств
        /// </summary>
        public override void Bind()
        {
            //устанавливаю несуществующий путь к свойству,
            //чтобы дочерняя привязка не получала значение через FromData
            foreach (var binding in Bindings)
            {
                // The child gets a path that no element has, so its own FromData cannot write into
                // the element; only this binding writes the combined result.
                binding.ElementPropertyPath = "The path does not exist. So the binding cannot bring the value by FromData call";
                //подписываюсь на событие дочерней привязки,
                //чтобы в Target был новый вычисленный результат
                binding.FromDataProcessed += UpdateOnChildrenDataContextChanged();
                // The children share the parent's element, so it has to be assigned before each
                // child's Bind runs.
                binding.UIElement = this.UIElement;
                binding.Bind();
            }
            // The first combined value is computed only after every child is bound; if it ran
            // sooner, the children not yet bound would add nothing to the result.
            FromData();
        }

        private EventHandler<GenericEventArgs<object>> UpdateOnChildrenDataContextChanged()
        {
            // Any child that finishes its data processing triggers a full recalculation of the
            // combined target value.
            return (sender, args) =>
                {
                    UpdateTarget();
                };
        }

        /// <summary>
        /// Вызывается каждый раз когда изменяется DataContext.
        /// <remarks>Необходимо переопределить привязки к свойствам</remarks>
        /// </summary>
        /// <param name="oldDataContext"></param>
        protected override void CurrentDataContextChanged(object oldDataContext)
        {
            // A new data context means the child paths point at new objects, so every child is
            // bound again.
            foreach (var binding in Bindings)
            {
                binding.Bind();
            }
        }
    }
}
