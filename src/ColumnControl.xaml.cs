/*
 * Draws a bar chart as a WPF user control. ShowData runs on the control's dispatcher: it sizes
 * columns, labels and font to fit a fixed data width, picks a grid step from the largest value
 * with calcInterval, writes each item's HeightScale, and binds a new list to rectList and
 * labelList. When IsComColVisible is true, normalGrid moves to the second grid column beside
 * keyGrid, the data width narrows, and CompareColumn is scaled with the same step. ClearData hides
 * keyGrid and unbinds both lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Rain
{
    /// <summary>
    /// ColumnControl.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnControl : UserControl
    {
        private Dictionary<Path, ColumnData> pathDictionary = new Dictionary<Path, ColumnData>();
        const double dMaxNum = 6.0;
        const double dInterval = 1.0;
        /// <summary>
        /// Number of grid steps on the value axis. calcInterval also uses it as the base-ten factor
        /// when reducing the maximum.
        /// </summary>
        public const int GRID_NUM = 10;
        public ColumnControl()
        {

            this.InitializeComponent();
        }

        public static readonly DependencyProperty CompareColumnProperty =
          DependencyProperty.Register("CompareColumn", typeof(Rain.ColumnData), typeof(Rain.ColumnControl));

        public ColumnData CompareColumn
        {
            get
            {
                return (ColumnData)GetValue(CompareColumnProperty);
            }
            set
            {
                SetValue(CompareColumnProperty, value);
            }
        }
        public static readonly DependencyProperty ColumnWidthProperty =
          DependencyProperty.Register("ColumnWidth", typeof(double), typeof(Rain.ColumnControl));

        /// <summary>
        /// ShowData overwrites this width, and the margin and font values below, on every call.
        /// </summary>
        public double ColumnWidth
        {
            get
            {
                return (double)GetValue(ColumnWidthProperty);
            }
            set
            {
                SetValue(ColumnWidthProperty, value);
            }
        }
        public static readonly DependencyProperty ColumnMarginProperty =
          DependencyProperty.Register("ColumnMargin", typeof(Thickness), typeof(Rain.ColumnControl));

        public Thickness ColumnMargin
        {
            get
            {
                return (Thickness)GetValue(ColumnMarginProperty);
            }
            set
            {
                SetValue(ColumnMarginProperty, value);
            }
        }

        public static readonly DependencyProperty LabelWidthProperty =
          DependencyProperty.Register("LabelWidth", typeof(double), typeof(Rain.ColumnControl));

        public double LabelWidth
        {
            get
            {
                return (double)GetValue(LabelWidthProperty);
            }
            set
            {
                SetValue(LabelWidthProperty, value);
            }
        }


        public static readonly DependencyProperty LabelMarginProperty =
          DependencyProperty.Register("LabelMargin", typeof(Thickness), typeof(Rain.ColumnControl));

        public Thickness LabelMargin
        {
            get
            {
                return (Thickness)GetValue(LabelMarginProperty);
            }
            set
            {
                SetValue(LabelMarginProperty, value);
            }
        }


        public static readonly DependencyProperty ColFontSizeProperty =
          DependencyProperty.Register("ColFontSize", typeof(double), typeof(Rain.ColumnControl));

        public double ColFontSize
        {
            get
            {
                return (double)GetValue(ColFontSizeProperty);
            }
            set
            {
                SetValue(ColFontSizeProperty, value);
            }
        }
        public static readonly DependencyProperty IsComColVisibleProperty =
          DependencyProperty.Register("IsComColVisible", typeof(bool), typeof(Rain.ColumnControl));

        public bool IsComColVisible
        {
            get
            {
                return (bool)GetValue(IsComColVisibleProperty);
            }
            set
            {
                // These layout changes run only when code assigns this CLR property. A binding or
                // style sets IsComColVisibleProperty through SetValue directly and skips them.
                if (value == true)
                {
                    keyGrid.Visibility = Visibility.Visible;
                    Grid.SetColumn(this.normalGrid, 1);
                    Grid.SetColumnSpan(this.normalGrid, 1);
                }
                else
                {
                    // When hidden, normalGrid moves to column 0 and spans both columns, so it
                    // takes the whole width.
                    keyGrid.Visibility = Visibility.Hidden;
                    Grid.SetColumn(this.normalGrid, 0);
                    Grid.SetColumnSpan(this.normalGrid, 2);
                }
                SetValue(IsComColVisibleProperty, value);
            }
        }

        /// <summary>
        /// Returns a step of 1, 2, 5 or 10 times a power of ten, and GRID_NUM steps always reach at
        /// least max. intPow ends as the leading digit. isDev stays true only if max is that digit
        /// followed by zeros. For example, 37 has leading digit 3 and gives step 5 (top 50). 20 is
        /// exactly 2 and gives step 2. 150 has leading digit 1 but is not exact, so it gives step
        /// 20. 100 gives step 10, and 60 gives step 10.
        /// </summary>
        private int calcInterval(int max)
        {
            if (max <= GRID_NUM)
            {
                return 1;
            }
            //能被GRID_NUM整除
            bool isDev = max % GRID_NUM == 0;
            int intPow = max / GRID_NUM;

            int t = 1;
            int b = 1; ;
            // Drops one digit per pass and multiplies t by ten. Any nonzero dropped digit clears
            // isDev.
            while (intPow > GRID_NUM - 1)
            {
                if (isDev && intPow % GRID_NUM != 0)
                {
                    isDev = false;
                }
                intPow /= GRID_NUM;
                t *= GRID_NUM;
            }
            if (intPow == 1)
            {
                b = isDev ? 1 : 2;
            }
            else if (intPow == 2)
            {
                b = isDev ? 2 : 5;
            }
            else if (intPow < 5)
            {
                b = 5;
            }
            else if (intPow == 5)
            {
                b = isDev ? 5 : GRID_NUM;
            }
            else
            {
                b = GRID_NUM;
            }

            return b * t;
        }

        public void ClearData()
        {
            // This goes through the CLR setter, so normalGrid is also moved back to full width.
            IsComColVisible = false;
            keyNumLabel.Content = "";
            keyRect.Height = 0.0;
            rectList.ItemsSource = null;
            labelList.ItemsSource = null;
        }

        public void ShowData(ObservableCollection<ColumnData> data)
        {
            // Invoke blocks the caller until the UI thread has run the body. ShowData can
            // therefore be called from a background thread, and it returns after the lists are
            // bound.
            this.Dispatcher.Invoke(new Action(() =>
            {
                int count = data.Count;
                double nDataWidth = 1232;
                if (IsComColVisible)
                {
                    nDataWidth = 1066;
                }
                // Fewer than seven items get fixed sizes. Otherwise each item gets nDataWidth /
                // count. For example, 10 items at 1232 give 123.2 each, which leaves under 20
                // beside a 126 column. ColumnWidth becomes 103.2 with margins of 10. The label
                // keeps 70 with margins of 26.6, and the font size is 42.
                if (count < 7)
                {
                    LabelWidth = 70;
                    ColumnWidth = 126;
                    ColFontSize = 45;

                    ColumnMargin = new Thickness(25, 0, 25, 0);
                    LabelMargin = new Thickness(53, 0, 53, 0);
                }
                else
                {
                    double nUnitWidth = nDataWidth / count; //每个柱形图和标签占用的空间
                    if (nUnitWidth - 126 < 20)
                    {
                        ColumnWidth = nUnitWidth - 20;
                        ColumnMargin = new Thickness(10, 0, 10, 0);
                    }
                    else
                    {
                        ColumnWidth = 126;
                        ColumnMargin = new Thickness((nUnitWidth - 126) / 2, 0, (nUnitWidth - 126) / 2, 0);
                    }

                    if (nUnitWidth - 70 < 20)
                    {
                        LabelWidth = nUnitWidth - 20;
                        LabelMargin = new Thickness(10, 0, 10, 0);
                    }
                    else
                    {
                        LabelWidth = 70;
                        LabelMargin = new Thickness((nUnitWidth - 70) / 2, 0, (nUnitWidth - 70) / 2, 0);
                    }
                    ColFontSize = 0.6 * LabelWidth;


                }

                List<ColumnData> newData = new List<ColumnData>();
                //列高
                double columnHeight = (this.Height - 96) / 8 * 7 - 20;

                // Starting at 1 keeps the step at 1 or more for empty or all-zero data. The
                // maximum is truncated to int before calcInterval.
                double dMax = 1.0;
                for (int i = 0; i < data.Count; i++)
                {
                    if (dMax < data[i].Value)
                    {
                        dMax = data[i].Value;
                    }
                }
                int interval = calcInterval((int)dMax);

                for (int i = 0; i < data.Count; i++)
                {
                    // Writes into the caller's own items. With step 5 and columnHeight 600, Value
                    // 37 gives 37 / 5 * 600 / 10 = 444.
                    data[i].HeightScale = data[i].Value / interval * columnHeight / GRID_NUM;
                    newData.Add(data[i]);
                }

                if (IsComColVisible)
                {
                    if (CompareColumn != null)
                    {
                        keyNumLabel.Content = CompareColumn.Value.ToString();
                        // CompareColumn.Value is not part of dMax, so a comparison value above
                        // GRID_NUM steps draws taller than columnHeight.
                        keyRect.Height = CompareColumn.Value / interval * columnHeight / GRID_NUM;
                    }
                }
                rectList.ItemsSource = newData;
                labelList.ItemsSource = newData;
            }));


        }
    }
}
