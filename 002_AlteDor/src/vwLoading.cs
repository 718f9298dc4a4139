/*
 * A gray translucent overlay with a running ActivityIndicator placed proportionally inside a
 * RelativeLayout.
 */
using System;
using Xamarin.Forms;

namespace AlteDor
{
    public class vwLoading : ContentView
    {
        /// <summary>
        /// Each constraint is recalculated from the parent's current size. With a 500 by 1000
        /// parent, the indicator is placed at x 200 and y 400.
        /// </summary>
        static Func<RelativeLayout, double> LeftConstraint = parent => 2 * (parent.Width / 5);
        static Func<RelativeLayout, double> TopConstraint = parent => 2 * (parent.Height / 5);
        static Func<RelativeLayout, double> WidthConstraint = parent => parent.Width / 5;
        /// <summary>
        /// Height is based on the parent's width, so the indicator box is square. For example, a
        /// 500-wide parent gives a 100 by 100 box.
        /// </summary>
        static Func<RelativeLayout, double> HeightConstraint = parent => parent.Width / 5;

        public vwLoading()
        {
            var indicator = new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            this.BackgroundColor = Color.FromRgba(100, 100, 100, 200);
            var layout = new RelativeLayout();
            // The four constraints set x, y, width and height, in that order.
            layout.Children.Add(indicator, Constraint.RelativeToParent(LeftConstraint), Constraint.RelativeToParent(TopConstraint), Constraint.RelativeToParent(WidthConstraint), Constraint.RelativeToParent(HeightConstraint));
            this.Content = layout;
        }

    }
}
