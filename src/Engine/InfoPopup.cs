/*
 * Shows a timed message. The constructor marks the popup open at the given rectangle and starts a
 * DispatcherTimer, and the timer's first tick closes it and stops the timer. Only IsOpen raises
 * PropertyChanged, so a binding sees the popup open and close by itself. Text, Icon, TextColor and
 * PlaceRect are read as they stand when bound, and later changes to them are not announced.
 */
using System;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows;

namespace WelsaLia.Engine
{
    public class InfoPopup : INotifyPropertyChanged
    {
        DispatcherTimer timer = new DispatcherTimer();
        public InfoPopup(int time,System.Windows.Rect placement)
        {
            // IsOpen is set here, before any handler can be attached, so this first change is
            // raised to no one; a binding reads true when it attaches.
            this.IsOpen = true;
            this.PlaceRect = placement;
            timer.Tick += new EventHandler(Close);
            // The time argument is in milliseconds: for example, 3000 closes the popup three
            // seconds after construction.
            timer.Interval = TimeSpan.FromMilliseconds(time);
            timer.Start();
        }
        private void Close(object sender, EventArgs e)
        {
            // Stopping the timer on the first tick makes the popup close once rather than on every
            // interval.
            IsOpen = false;
            timer.Stop();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _isOpen = false;
        public bool IsOpen
        {
            set
            {
                _isOpen = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsOpen"));
                }
            }
            get
            {
                return _isOpen;
            }
        }
        #region Text
        string _text;
        public string Text
        {
            set
            {
                _text = value;

            }
            get
            {
                return _text;
            }
        }
        #endregion
        #region icon
        string _icon;
        public string Icon
        {
            set
            {
                _icon = value;
            }
            get
            {
                return _icon;
            }
        }
        #endregion
        #region TextColor
        Brush _textcolor;
        public Brush TextColor
        {
            set
            {
                _textcolor = value;
            }
            get
            {
                return _textcolor;
            }
        }
        #endregion
        #region PlaceRect
        Rect _PlaceRect;
        public Rect PlaceRect
        {
            set
            {
                _PlaceRect = value;
                
            }
            get
            {
                return _PlaceRect;
            }
        }
        #endregion
    }
}
