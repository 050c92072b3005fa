/*
 * Runs the gathering screen for a resource location with the player's own tools. The constructor
 * binds the location and lists only the player's tools whose class matches the location's. The
 * gather command rolls each resource the location offers against the selected tool's power and
 * chance. It credits items and XP to the location's Current, shows a popup per find and wears the
 * tool by one point. It then starts the timer, with the tool's interval in its Tag. While the
 * timer runs, further gathering and closing are refused, and each tick fills a progress bar until
 * the interval is reached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Threading;

using WelsaLia.Engine.Locations;

namespace WelsaLia.Engine
{
    public partial class ResourceWindow : Window
    {
        private ResourceLocation resLocation;
        /// <summary>
        /// Besides driving the progress bar, IsEnabled serves as the busy flag read by Exit, GetRes
        /// and CanGetRes, and Tag carries the current tool's interval set by GetRes.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        public static RoutedCommand CGetRes = new RoutedCommand();
        public ResourceWindow(ResourceLocation location)
        {
            timer.Tick += new EventHandler(TimerTick);
            // The 100 ms period matches the +100 step in TimerTick, so the bar's value counts
            // elapsed milliseconds.
            timer.Interval = TimeSpan.FromMilliseconds(100);
            //No reason to create duplicates, use the caller instead
            resLocation = location;
            InitializeComponent();
            DataContext = resLocation; 
            foreach (Tool tool in CurrentGame.player.Tools)
            {
                if (tool.Class == resLocation.ToolClass) ToolsList.Items.Add(tool);
            }
        }
        void TimerTick(object sender, EventArgs e)
        {
            // The first tick after a start reveals the bar and sizes it to the interval in Tag, so
            // an interval of 1000 takes ten ticks.
            if (ToolWaitBar.Visibility == Visibility.Collapsed)
            {
                ToolWaitBar.Visibility = Visibility.Visible;
                ToolWaitBar.Maximum = (double)timer.Tag;
            }
            ToolWaitBar.Value += 100;
            // Intervals that are not multiples of 100 end on the next step past them: 250 stops at
            // 300 after three ticks, then the bar resets and hides for the next run.
            if (ToolWaitBar.Value >= (double)timer.Tag)
            {
                ToolWaitBar.Value = 0;
                ToolWaitBar.Visibility = Visibility.Collapsed;
                timer.Stop();
            }
        }
        void Exit(object sender, CancelEventArgs e)
        {
            //Cancel closing if we are gathering
            if (timer.IsEnabled) { e.Cancel = true; return; }
            resLocation.Exit();
        }
        private void OnPopupClosed(object sender, EventArgs e)
        {
            var popup = sender as Popup;
            var info = popup == null ? null : popup.DataContext as InfoPopup;
            //Don't cause an exception if the Popup has closed naturally
            if (info != null) InfoBox.Items.Remove(info);
        }
        //Get resource output from tool to resource location
        void GetRes(object sender, ExecutedRoutedEventArgs e)
        {
            // A click that arrives while the cooldown runs does nothing.
            if (timer.IsEnabled) return;

            InfoBox.Items.Clear();
            Tool currTool = ToolsList.SelectedItem as Tool;
            if (currTool == null) return;
            int left = 0; int top = 0;
            foreach (ResourceInfo conf in resLocation.Resources)
            {
                // The power needed is read from a one-unit item built from the resource ID; weaker
                // tools skip that resource without rolling its chance.
                byte reqPower = ((Resource)GameItem.GetFromID(conf.ID, 1)).Power;
                if (reqPower <= currTool.Power && GameEngine.RND(conf.Chance))
                {

                    // The upper bound is passed as MaxCount + 1 so that, with an exclusive upper
                    // bound, counts from MinCount through MaxCount can be drawn.
                    int count = GameEngine.Generator.Next(conf.MinCount, conf.MaxCount + 1);
                    var resource = (Resource)GameItem.GetFromID(conf.ID, count);
                    // XP grows by count times the per-unit bonus, for example 3 × 5 = 15.
                    resLocation.Current.XP += (count * conf.BonusXP);
                    resLocation.Current.AddItem(resource);

                    InfoBox.Items.Add(new InfoPopup(2500, new Rect(left, top, 50, 20))
                    {
                        Text = "+" + count,
                        TextColor = System.Windows.Media.Brushes.Lime,
                        Icon = resource.Icon
                    });
                    // Popups sit in 60-wide columns at left 0, 60, 120 and 180; reaching 240 wraps
                    // to a new row 20 lower.
                    left += 60;
                    if (left >= 240)
                    {
                        top += 20;
                        left = 0;
                    }
                }
            }
            // Wear is applied even when no resource was found, and the Strength setter drops a
            // worn-out tool from the player's tools.
            currTool.Strength--;
            timer.Tag = currTool.Interval;
            timer.Start();
            // The tool is also taken out of this window's list so it can no longer be selected.
            if (currTool.Strength <= 0) ToolsList.Items.Remove(currTool);
        }
        void CanGetRes(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ToolsList.SelectedIndex != -1 && !timer.IsEnabled;
        }
        void Close(object sender, RoutedEventArgs e) { Close(); }
    }
}
