/*
 * Makes a FrameworkElement glow under the mouse. Entering brings the element, or its
 * ContentPresenter ancestor, to the front and fades in a coloured drop shadow, and leaving fades
 * the shadow out. The z-index counter and both animations are static, so every GlowBehavior
 * instance shares them.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using DorneZa.Utilities;

    public class GlowBehavior : Behavior<FrameworkElement>
    {        
        /// <summary>
        /// This is the shared front-most z-index, and each raise pre-increments it. For example, a
        /// first hover gives 10001 and another element gets 10002. Going back to the first element
        /// (10001 &lt; 10002) then gives it 10003.
        /// </summary>
        static int maxZIndex = 10000;

        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(GlowBehavior), new PropertyMetadata(Colors.DodgerBlue));

        static DoubleAnimation glowOnAnimation = new DoubleAnimation()
        {
            Duration = TimeSpan.FromSeconds(0.3),
            To = 10
        };

        static DoubleAnimation glowOffAnimation = new DoubleAnimation()
        {
            Duration = TimeSpan.FromSeconds(0.3),
            To = 0
        };

        /// <summary>
        /// Each instance has its own effect. Zero depth centres the shadow so it reads as a glow,
        /// and blur starts at 0, so nothing shows until the animation runs.
        /// </summary>
        private DropShadowEffect dropShadowEffect = new DropShadowEffect()
        {
            ShadowDepth = 0,
            BlurRadius = 0,
            RenderingBias = RenderingBias.Performance
        };

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }   

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseEnter += GlowOn;
            AssociatedObject.MouseLeave += GlowOff;

            // Starts the z-index at 0 on the same target that GlowOn raises later: the
            // ContentPresenter ancestor when found, otherwise the element itself.
            var contentPresenter = AssociatedObject.FindParentOfType<ContentPresenter>() as ContentPresenter;
            
            if (contentPresenter != null)
                contentPresenter.SetValue(Panel.ZIndexProperty, 0);
            else
                AssociatedObject.SetValue(Panel.ZIndexProperty, 0);
        }

        private void GlowOn(object sender, MouseEventArgs e)
        {
            var contentPresenter = AssociatedObject.FindParentOfType<ContentPresenter>() as ContentPresenter;
            if (contentPresenter != null)
            {
                // Raised only when below the counter, so hovering the element already on top
                // leaves the counter unchanged.
                if (Panel.GetZIndex(contentPresenter) < maxZIndex)
                    Panel.SetZIndex(contentPresenter, ++maxZIndex);
            }
            else 
            {
                if (Panel.GetZIndex(AssociatedObject) < maxZIndex)
                    Panel.SetZIndex(AssociatedObject, ++maxZIndex);
            }

            dropShadowEffect.Color = Color;
            AssociatedObject.Effect = dropShadowEffect;

            dropShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty, glowOnAnimation);
        }

        private void GlowOff(object sender, MouseEventArgs e)
        {
            // The effect stays attached with its blur animated back to 0, and GlowOn reuses it on
            // the next hover.
            dropShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty, glowOffAnimation);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseEnter -= GlowOn;
            AssociatedObject.MouseLeave -= GlowOff;
        }
    }
}
