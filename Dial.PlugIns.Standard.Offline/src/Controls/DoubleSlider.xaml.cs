/*
 * A two-thumb slider for picking a lower and an upper value between Minimum and Maximum, which
 * also shows an allowed band from RangeMin to RangeMax. On Loaded it finds the template's
 * LowerSlider and UpperSlider parts and hooks their ValueChanged events. Each thumb change clamps
 * the values, keeps LowerValue no greater than UpperValue and recomputes the pixel margin of the
 * selected band. The margins and widths are derived from ActualWidth, and this class recomputes
 * them only on load and on thumb changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dial.PlugIns.Standard.Offline.Controls
{
    public class DoubleSlider : Control
    {
        /// <summary>
        /// Registered in the static constructor. The two margin properties are registered under the
        /// names RangeMarginValue and SelectedRangeMarginValue, which match the CLR properties
        /// rather than these field names.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty LowerValueProperty;
        public static readonly DependencyProperty UpperValueProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty RangeMinProperty;
        public static readonly DependencyProperty RangeMaxProperty;
        public static readonly DependencyProperty RangeMarginProperty;
        public static readonly DependencyProperty RangeWidthProperty;
        public static readonly DependencyProperty SelectedRangeMarginProperty;
        public static readonly DependencyProperty SelectedRangeWidthProperty;
        private Slider _lowerSlider;
        private Slider _upperSlider;

        static DoubleSlider()
        {
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(DoubleSlider));
            LowerValueProperty = DependencyProperty.Register("LowerValue", typeof(double), typeof(DoubleSlider));
            UpperValueProperty = DependencyProperty.Register("UpperValue", typeof(double), typeof(DoubleSlider));
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(DoubleSlider));
            RangeMinProperty = DependencyProperty.Register("RangeMin", typeof(double), typeof(DoubleSlider));
            RangeMaxProperty = DependencyProperty.Register("RangeMax", typeof(double), typeof(DoubleSlider));
            RangeMarginProperty = DependencyProperty.Register("RangeMarginValue", typeof(Thickness), typeof(DoubleSlider));
            // Only the two width properties get an explicit default of 0.0. The rest start at
            // their type default, so the doubles start at 0, which the validation methods treat as
            // unset.
            RangeWidthProperty = DependencyProperty.Register("RangeWidth", typeof(double), typeof(DoubleSlider), new UIPropertyMetadata(0.0));
            SelectedRangeMarginProperty = DependencyProperty.Register("SelectedRangeMarginValue", typeof(Thickness), typeof(DoubleSlider));
            SelectedRangeWidthProperty = DependencyProperty.Register("SelectedRangeWidth", typeof(double), typeof(DoubleSlider), new UIPropertyMetadata(0.0));

            // Makes the control look up its default style by the DoubleSlider type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleSlider),
                new FrameworkPropertyMetadata(typeof(DoubleSlider)));
        }

        public DoubleSlider()
        {
            Loaded += Slider_Loaded;
        }

        /// <summary>
        /// ApplyTemplate runs before FindName so that the template parts exist. The template must
        /// contain Slider parts named LowerSlider and UpperSlider, because the lookups are used
        /// without a null check.
        /// </summary>
        private void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyTemplate();
            var controlTemplate = Template;
            _lowerSlider = controlTemplate.FindName("LowerSlider", this) as Slider;
            _upperSlider = controlTemplate.FindName("UpperSlider", this) as Slider;
            // Loaded comes again after each unload, so a handler from an earlier load is removed
            // first.
            _lowerSlider.ValueChanged -= LowerSlider_ValueChanged;
            _lowerSlider.ValueChanged += LowerSlider_ValueChanged;
            _upperSlider.ValueChanged -= UpperSlider_ValueChanged;
            _upperSlider.ValueChanged += UpperSlider_ValueChanged;
            // SetRangeValues validates RangeMin and RangeMax before using them. At load,
            // LowerValue and UpperValue are not validated.
            SetSelectedRangeMargin();
            SetRangeValues();
            SetRangeMargin();
        }

        private void LowerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Changes that arrive while the control is not loaded are ignored.
            if (IsLoaded)
            {
                ValueValidation();
                // Example: with UpperValue 5, dragging the lower thumb to 7 raises UpperValue to
                // 7.
                UpperValue = Math.Max(UpperValue, LowerValue);
                SetRangeMargin();
            }
        }

        private void UpperSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsLoaded)
            {
                ValueValidation();
                // Example: with LowerValue 5, dragging the upper thumb to 3 lowers LowerValue to
                // 3.
                LowerValue = Math.Min(UpperValue, LowerValue);
                SetRangeMargin();
            }
        }

        /// <summary>
        /// The inset of 20 px and the shift of 10 px are applied to both ends. Example: ActualWidth
        /// 220, Minimum 0, Maximum 100 gives 2 px per unit; with values 25 and 75, left = 40 and
        /// right = 220-20-150-10 = 40, and SelectedRangeWidth = 140-40 = 100. If Maximum equals
        /// Minimum, the double division gives Infinity or NaN instead of throwing.
        /// </summary>
        private void SetRangeMargin()
        {
            SelectedRangeWidth = SelectedRangeMax - SelectedRangeMin;
            var pixelsPerUnit = (ActualWidth - 20) / (Maximum - Minimum);
            var rightPixel = ActualWidth - 20 - (pixelsPerUnit * (UpperValue - Minimum)) - 10;
            var leftPixel = (pixelsPerUnit * (LowerValue - Minimum)) - 10;
            SelectedRangeMarginValue = new Thickness(leftPixel, 0, rightPixel, 0);
        }

        /// <summary>
        /// A zero counts as unset and becomes the matching bound, then both ends are clamped.
        /// Example: Minimum 10, Maximum 50, RangeMax 0 and RangeMin 5 give 50 and 10.
        /// </summary>
        private void ValidateRangeValues()
        {
            RangeMax = RangeMax == 0 ? Maximum : RangeMax;
            RangeMin = RangeMin == 0 ? Minimum : RangeMin;
            RangeMin = RangeMin < Minimum ? Minimum : RangeMin;
            RangeMin = RangeMin > Maximum ? Maximum : RangeMin;
            RangeMax = RangeMax < Minimum ? Minimum : RangeMax;
            RangeMax = RangeMax > Maximum ? Maximum : RangeMax;
        }

        private void ValueValidation()
        {
            // As with the range ends, a zero value counts as unset and is replaced by the matching
            // bound before clamping; only where Minimum is 0 or below is an upper value of 0 a
            // value the user chose.
            UpperValue = UpperValue == 0 && Minimum > 0 ? Maximum : UpperValue;
            // Unlike UpperValue, a LowerValue of 0 is always replaced, even when Minimum is
            // negative.
            LowerValue = LowerValue == 0 ? Minimum : LowerValue;
            LowerValue = LowerValue < Minimum ? Minimum : LowerValue;
            LowerValue = LowerValue > Maximum ? Maximum : LowerValue;
            UpperValue = UpperValue < Minimum ? Minimum : UpperValue;
            UpperValue = UpperValue > Maximum ? Maximum : UpperValue;
        }

        /// <summary>
        /// Same margin formula as SetRangeMargin, but SelectedRangeWidth is not updated, so it
        /// keeps its current value until the first thumb change.
        /// </summary>
        private void SetSelectedRangeMargin()
        {
            var pixelsPerUnit = (ActualWidth - 20) / (Maximum - Minimum);
            var rightPixel = ActualWidth - 20 - (pixelsPerUnit * (UpperValue - Minimum)) - 10;
            var leftPixel = (pixelsPerUnit * (LowerValue - Minimum)) - 10;
            SelectedRangeMarginValue = new Thickness(leftPixel, 0, rightPixel, 0);
        }

        /// <summary>
        /// Uses the full ActualWidth, with no inset. Example: ActualWidth 200, Minimum 0, Maximum
        /// 100, RangeMin 20 and RangeMax 60 give 2 px per unit, RangeWidth 80, left 40 and right
        /// 200-120 = 80.
        /// </summary>
        private void SetRangeValues()
        {
            ValidateRangeValues();
            var pixelsPerUnit = ActualWidth / (Maximum - Minimum);
            RangeWidth = (RangeMax - RangeMin) * pixelsPerUnit;
            var rightPixel = ActualWidth - (pixelsPerUnit * (RangeMax - Minimum));
            var leftPixel = (pixelsPerUnit * (RangeMin - Minimum));
            RangeMarginValue = new Thickness(leftPixel, 0, rightPixel, 0);
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double RangeMin
        {
            get { return (double)GetValue(RangeMinProperty); }
            set { SetValue(RangeMinProperty, value); }
        }

        public double RangeMax
        {
            get { return (double)GetValue(RangeMaxProperty); }
            set { SetValue(RangeMaxProperty, value); }
        }

        public Thickness RangeMarginValue
        {
            get { return (Thickness)GetValue(RangeMarginProperty); }
            set { SetValue(RangeMarginProperty, value); }
        }

        public double RangeWidth
        {
            get { return (double)GetValue(RangeWidthProperty); }
            set { SetValue(RangeWidthProperty, value); }
        }

        /// <summary>
        /// A computed value, not a dependency property, so it raises no change notification;
        /// SetRangeMargin reads it to derive SelectedRangeWidth.
        /// </summary>
        public double SelectedRangeMin
        {
            get
            {
                var pixelsPerUnit = (ActualWidth - 20) / (Maximum - Minimum);
                return pixelsPerUnit * (LowerValue - Minimum) - 10;
            }
        }

        public double SelectedRangeMax
        {
            get
            {
                var pixelsPerUnit = (ActualWidth - 20) / (Maximum - Minimum);
                return pixelsPerUnit * (UpperValue - Minimum) - 10;
            }
        }

        public Thickness SelectedRangeMarginValue
        {
            get { return (Thickness)GetValue(SelectedRangeMarginProperty); }
            set { SetValue(SelectedRangeMarginProperty, value); }
        }

        public double SelectedRangeWidth
        {
            get { return (double)GetValue(SelectedRangeWidthProperty); }
            set { SetValue(SelectedRangeWidthProperty, value); }
        }
    }
}
