/*
 * Holds one property's value and calls the given callback with that property's name whenever an
 * assignment changes the value under the type's default equality. The name is read once, in the
 * constructor, from a lambda such as () => Name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SystemRequirementsTester
{
    /// <summary>
    /// Keeps the value of a property and notifies with the property's name when it changes.
    /// </summary>
    internal class ChangeNotifier<T>
    {
        private readonly string _propertyName;
        private readonly Action<string> _notifier;
        private T _value;

        public ChangeNotifier(Expression<Func<T>> property, Action<string> notifier)
        {
            // The lambda's body must be a plain member access; any other expression makes this
            // cast throw InvalidCastException.
            _propertyName = ((MemberExpression)property.Body).Member.Name;
            _notifier = notifier;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // Assigning an equal value, or default(T) before any other value, changes nothing
                // and calls no callback.
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                {
                    _value = value;
                    _notifier(_propertyName);
                }
            }
        }
    }
}
