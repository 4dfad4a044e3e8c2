/*
 * A date picker built from three side-by-side scrolling NumberPicker columns for day, month and
 * year, shown over a centered band that marks the selected row. Scrolling or tapping a column
 * calls back into this class. UpdateDate then rebuilds the date from the three selected indices,
 * clamps the day to the month's length, and assigns Value. Value moves the columns to match and
 * raises PropertyChanged. The Theme is shared by all three columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class DatePicker : LinearLayout, INotifyPropertyChanged, IPicker
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The control is three rows tall, so the 120 dp height gives 40 dp per row.
        /// </summary>
        private int ItemHeight => (int)(DatePickerHeight / 3f);

        /// <summary>
        /// A highlight strip one row high, centered behind the columns, so the middle row appears
        /// selected.
        /// </summary>
        public View Center;
        int DatePickerHeight = ViewExtensions.DpToPx(120);

        private NumberPicker _day;
        private NumberPicker _month;
        private NumberPicker _year;

        /// <summary>
        /// Fixed lists: years 1900 to 2100, months 1 to 12, and days 1 to 31. The day list does not
        /// depend on the month, and UpdateDate clamps invalid days.
        /// </summary>
        private List<int> _years = GetYears();
        private List<int> _months = GetMonths();
        private List<int> _days = GetDays();
        private int _selectedDayIndex;
        private int _selectedMonthIndex;
        private int _selectedYearIndex;

        private bool _initialized;
        private DateTime _value;
        private PickerTheme? _theme;

        public DatePicker(Context context) : base(context)
        {
            RelativeLayout content = ViewBuilder.CreateView<RelativeLayout>(context, ViewBuilder.Match);
            this.AddView(content);

            Center = ViewBuilder.CreateView<View>(context, ViewBuilder.Match, ItemHeight);
            content.AddView(Center);
            Center.CenterInParent();

            LinearLayout container = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match);
            content.AddView(container);
            container.Orientation = Orientation.Horizontal;

            _day = ViewBuilder.CreateView<NumberPicker>(context, 0, ViewBuilder.Match);
            _month = ViewBuilder.CreateView<NumberPicker>(context, 0, ViewBuilder.Match);
            // The month column displays the culture's month name instead of the zero-padded
            // number.
            _month.Formatter = GetMonthName;
            _year = ViewBuilder.CreateView<NumberPicker>(context, 0, ViewBuilder.Match);

            container.AddView(_day);
            container.AddView(_month);
            container.AddView(_year);

            // Weights sum to 100 so the three columns split the width nearly evenly.
            _day.SetWeight(33);
            _month.SetWeight(33);
            _year.SetWeight(34);

            PickerTheme theme = new PickerTheme();
            theme.ItemHeight = ItemHeight;

            Theme = theme;

            _day.Items = _days;
            _month.Items = _months;
            _year.Items = _years;

            _day.OnSelect = OnDaySelect;
            _month.OnSelect = OnMonthSelect;
            _year.OnSelect = OnYearSelect;
        }

        private string GetMonthName(int month)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        public DateTime Value
        {
            get => _value;
            set
            {
                if (!_initialized)
                {
                    // The first assignment only positions the columns without animating them or
                    // raising PropertyChanged. DateTime.MinValue, the default value, is replaced
                    // with the current time.
                    _value = (value == DateTime.MinValue) ? DateTime.Now : value;
                    _selectedDayIndex = _days.FindIndex(x => x == _value.Day);
                    _selectedMonthIndex = _months.FindIndex(x => x == _value.Month);
                    // FindIndex returns -1 for a year outside 1900 to 2100, and
                    // NumberPicker.Update ignores -1, so that column stays where it is.
                    _selectedYearIndex = _years.FindIndex(x => x == _value.Year);

                    _day.Update(_selectedDayIndex, false);
                    _month.Update(_selectedMonthIndex, false);
                    _year.Update(_selectedYearIndex, false);

                    _initialized = true;
                }
                else
                {
                    // Only the date part is compared, so a change in time of day alone does
                    // nothing. This check also ends the loop where a column's select callback
                    // calls UpdateDate, which assigns Value again.
                    if (_value.Year != value.Year || _value.Month != value.Month || _value.Day != value.Day)
                    {
                        _value = value;
                        // All three indices are stored before any column is updated. Each Update
                        // with fire=true calls back into UpdateDate, and that callback must
                        // rebuild exactly this date so the check above stops the loop.
                        _selectedDayIndex = _days.FindIndex(x => x == value.Day);
                        _selectedMonthIndex = _months.FindIndex(x => x == value.Month);
                        _selectedYearIndex = _years.FindIndex(x => x == value.Year);

                        _day.Update(_selectedDayIndex, true);
                        _month.Update(_selectedMonthIndex, true);
                        _year.Update(_selectedYearIndex, true);
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                    }
                }
            }
        }

        public PickerTheme Theme
        {
            get => _theme ?? new PickerTheme();
            set
            {
                _theme = value;
                // The row height is always forced to this control's third of its height,
                // overwriting whatever ItemHeight the given theme had.
                _theme.ItemHeight = ItemHeight;
                // All three columns share the same theme instance.
                _day.Theme = value;
                _month.Theme = value;
                _year.Theme = value;
            }
        }

        private void OnDaySelect(int index)
        {
            _selectedDayIndex = index;
            UpdateDate();
        }

        private void OnMonthSelect(int index)
        {
            _selectedMonthIndex = index;
            UpdateDate();
        }

        private void OnYearSelect(int index)
        {
            _selectedYearIndex = index;
            UpdateDate();
        }

        private void UpdateDate()
        {
            // If any selected index is -1 (for example a year outside the list), the list indexing
            // throws. The empty catch then leaves Value unchanged.
            try
            {
                int day = _days[_selectedDayIndex];
                int month = _months[_selectedMonthIndex];
                int year = _years[_selectedYearIndex];

                //Validate day againt february or april etc.

                int validDay = ValidateDay(day, month, year);
                // Example: with day 31, April selected and year 2023, the valid day is 30. The day
                // column is moved to 30, which calls back into UpdateDate with valid values before
                // Value is set here.
                if (day != validDay)
                {
                    _day.Update(_days.FindIndex(x => x == validDay), true);
                    day = validDay;
                }

                Value = new DateTime(year, month, day);
            }
            catch
            {
            }
        }

        private int ValidateDay(int day, int month, int year)
        {
            // DaysInMonth accounts for leap years, for example 29 for February 2024 and 28 for
            // February 2023.
            int maxDaysInMonth = DateTime.DaysInMonth(year, month);
            if (day < 1 || day > maxDaysInMonth)
            {
                if (day < 1)
                {
                    day = 1;
                }
                else
                {
                    day = maxDaysInMonth;
                }
            }

            return day;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The parent's height constraint is ignored, so the control is always exactly 120 dp
            // tall.
            heightMeasureSpec = MeasureSpec.MakeMeasureSpec(DatePickerHeight, MeasureSpecMode.Exactly);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        private static List<int> GetDays()
        {
            List<int> days = new List<int>();
            for (int i = 1; i < 32; i++)
            {
                days.Add(i);
            }

            return days;
        }

        private static List<int> GetMonths()
        {
            List<int> months = new List<int>();
            for (int i = 1; i < 13; i++)
            {
                months.Add(i);
            }

            return months;
        }


        private static List<int> GetYears()
        {
            List<int> years = new List<int>();
            for (int i = 1900; i < 2101; i++)
            {
                years.Add(i);
            }

            return years;
        }
    }
}
