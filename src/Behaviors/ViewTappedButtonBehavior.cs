/*
 * Turns a tap on any view into a short scale animation followed by a command. On attach it adds
 * its own TapGestureRecognizer and mirrors the view's BindingContext, so that Command and
 * CommandParameter bindings resolve. On detach it undoes both.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TeldeVex.Behaviors
{
    /// <summary>
    /// Makes any view a button: a tap plays the animation on the view, then runs Command with
    /// CommandParameter. The behavior takes its view's BindingContext, so its bindings resolve.
    /// </summary>
    public class ViewTappedButtonBehavior : Behavior<View>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ViewTappedButtonBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ViewTappedButtonBehavior));

        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(ViewTappedButtonBehavior), AnimationType.Scale);

        /// <summary>
        /// Both fields refer to the one view the behavior is attached to, so an instance serves one
        /// view at a time, between attach and detach.
        /// </summary>
        private View _vista;
        private TapGestureRecognizer _tocco;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public AnimationType AnimationType
        {
            get => (AnimationType)GetValue(AnimationTypeProperty);
            set => SetValue(AnimationTypeProperty, value);
        }

        protected override void OnAttachedTo(View vista)
        {
            base.OnAttachedTo(vista);
            _vista = vista;
            // A behavior does not inherit its view's BindingContext, so it is copied here and kept
            // in step by the handler below.
            BindingContext = vista.BindingContext;
            vista.BindingContextChanged += VistaBindingContextChanged;
            _tocco = new TapGestureRecognizer();
            _tocco.Tapped += Toccato;
            vista.GestureRecognizers.Add(_tocco);
        }

        protected override void OnDetachingFrom(View vista)
        {
            vista.BindingContextChanged -= VistaBindingContextChanged;
            _tocco.Tapped -= Toccato;
            vista.GestureRecognizers.Remove(_tocco);
            // Clearing the view reference stops a detached behavior from holding the view or
            // animating it.
            _vista = null;
            base.OnDetachingFrom(vista);
        }

        private void VistaBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _vista.BindingContext;
        }

        private void Toccato(object sender, EventArgs e)
        {
            // Anima is async void and is not awaited, so the command runs immediately while the
            // animation is still playing.
            Anima();
            // CanExecute is checked with the same parameter Execute receives; a null or disabled
            // command still lets the animation play.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }

        private async void Anima()
        {
            try
            {
                if (AnimationType == AnimationType.Scale)
                {
                    // Scales down to 90% in 75 ms, then back to full size in 75 ms, so a tap shows
                    // about 150 ms of motion.
                    await _vista.ScaleTo(0.9, 75, Easing.CubicOut);
                    await _vista.ScaleTo(1, 75, Easing.CubicIn);
                }
            }
            catch (Exception)
            {
                // Without an animation ticker (no platform) the view just doesn't move; the
                // command has run all the same.
            }
        }
    }
}
