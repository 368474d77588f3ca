using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Base of the view models that forms bind to: it holds the model, tells the bindings which property changed,
    /// and reports the model's validation errors (IDataErrorInfo, for an ErrorProvider).
    /// </summary>
    public class ViewModelBase<T> : INotifyPropertyChanged, IDataErrorInfo where T : ModelBase, new()
    {
        /// <summary>
        /// Protected so derived view models read and set the model's properties directly.
        /// </summary>
        protected T _model;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Needs T's parameterless constructor (the new() constraint).
        /// </summary>
        public ViewModelBase() : this(new T())
        {
        }

        public ViewModelBase(T model)
        {
            _model = model;
        }

        /// <summary>
        /// True while the model is set in bulk: no property change is told until it is false again.
        /// </summary>
        protected bool SwallowPropertyChanged { get; set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // While swallowed, changes are dropped, not queued for later.
            if (PropertyChanged != null && !SwallowPropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Tells that the model's property (m => m.Property) changed.
        /// </summary>
        protected void OnPropertyChanged<TProperty>(Expression<Func<T, TProperty>> property)
        {
            OnPropertyChanged(PropertyName(property));
        }

        /// <summary>
        /// Checks a value for the model's property against the property's validation attributes.
        /// </summary>
        /// <exception cref="ValidationException">The value is not valid</exception>
        protected void Validate<TProperty>(Expression<Func<T, TProperty>> property, TProperty value)
        {
            // Checks only the attributes, not rules added with AddValidationRule, and the value
            // given rather than the model's current one, so it can run before the value is
            // assigned.
            Validator.ValidateProperty(value, new ValidationContext(_model, null, null) { MemberName = PropertyName(property) });
        }

        public string this[string columnName]
        {
            // IDataErrorInfo: an empty string means the column has no error.
            get { return _model.GetError(columnName); }
        }

        public string Error
        {
            get { return _model.GetError(); }
        }

        private static string PropertyName<TProperty>(Expression<Func<T, TProperty>> property)
        {
            Expression body = property.Body;
            // A property converted in the lambda, as in m => (object)m.Count, comes wrapped in a
            // Convert node.
            if (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            // Nested access (m => m.A.B) gives "B"; a body that is not a member access, such as a
            // method call, throws InvalidCastException.
            return ((MemberExpression)body).Member.Name;
        }
    }
}
