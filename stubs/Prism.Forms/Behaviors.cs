// Stand-in for Prism.Forms (Prism.Behaviors): runs a command when the named event of the view is raised.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    /// <summary>
    /// Hooks the named event by reflection and runs Command with CommandParameter, or with the
    /// event's arguments when that is null; Prism's EventArgsConverter and EventArgsParameterPath
    /// have no counterpart here.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        EventInfo _evento;
        Delegate _gestore;
        VisualElement _vista;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _vista = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += BindingContextCambiato;
            _evento = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException("No event " + EventName);
            var metodo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(Esegui));
            _gestore = metodo.CreateDelegate(_evento.EventHandlerType, this);
            _evento.AddEventHandler(bindable, _gestore);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _evento?.RemoveEventHandler(bindable, _gestore);
            bindable.BindingContextChanged -= BindingContextCambiato;
            base.OnDetachingFrom(bindable);
        }

        void BindingContextCambiato(object sender, EventArgs e) => BindingContext = _vista.BindingContext;

        void Esegui(object sender, EventArgs e)
        {
            var parametro = CommandParameter ?? e;
            if (Command != null && Command.CanExecute(parametro))
                Command.Execute(parametro);
        }
    }
}
