/*
 * Base of the wrappers: holds the model, reads and writes its properties by name and raises
 * PropertyChanged for each write. Each write is checked against the model's data annotations
 * (Required, StringLength), and HasErrors is raised when it changes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using TPMS.UI.ViewModels;

namespace TPMS.UI.Wrapper
{
    public class ModelWrapper<T> : ViewModelBase
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        public ModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }

        public bool HasErrors => _errors.Count > 0;

        protected TValue GetValue<TValue>([CallerMemberName] string propertyName = null)
        {
            return (TValue)typeof(T).GetProperty(propertyName).GetValue(Model);
        }

        protected void SetValue<TValue>(TValue value, [CallerMemberName] string propertyName = null)
        {
            typeof(T).GetProperty(propertyName).SetValue(Model, value);
            OnPropertyChanged(propertyName);

            bool hadErrors = HasErrors;
            var results = new List<ValidationResult>();
            if (Validator.TryValidateProperty(value, new ValidationContext(Model) { MemberName = propertyName }, results))
                _errors.Remove(propertyName);
            else
                _errors[propertyName] = results[0].ErrorMessage;
            if (hadErrors != HasErrors)
                OnPropertyChanged(nameof(HasErrors));
        }
    }
}
