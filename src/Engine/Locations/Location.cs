/*
 * Describes places on the game map and the window that lists them. Location holds the shared data
 * read from XML, takes its name and description from the translator by ID, and raises Closed
 * through Exit; subclasses supply Open and a background brush. MapLocation groups sub-locations,
 * and AllLocations loads the top-level map list once from Locations.xml. MapWindow shows a map's
 * sub-locations and hides while one is open. It comes back when that location raises Closed, and
 * saves then if autosave is on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Xml;

using System.IO;
using System.Windows;
using WelsaLia.Translate;

namespace WelsaLia.Engine.Locations
{
	[Serializable]
	public abstract class Location
	{
		//event is called when location is unselected (ex. "Exit button" press)
		public event EventHandler Closed;
		
		[XmlIgnore]
		public abstract Brush Background { get; }

		//the main method which is called when location is opened
		public abstract void Open();
		
		#region ID
		int _ID;
		[XmlAttribute]
		public int ID
		{
			set { _ID = value; }
			get { return _ID; }
		}
		#endregion
		
		#region ReadOnly

		[XmlIgnore]
		public virtual string Name
		{
			get
			{
				// Names and descriptions sit in the translator at fixed offsets from the ID:
				// location 7 reads phrase 100007 for its name and 200007 for its description.
				return Translator.PhraseFromID(ID + 100000).Text;
			}
		}

		[XmlIgnore]
		public string Description
		{
			get
			{
				return Translator.PhraseFromID(200000+ID).Text;
			}
		}
        #region PositionX
        double _PositionX;
        [XmlAttribute]
        public double PositionX
        {
            set { _PositionX = value; }
            get { return _PositionX; }
        }
        #endregion
        #region PositionY
        double _PositionY;
        [XmlAttribute]
        public double PositionY
        {
            set { _PositionY = value; }
            get { return _PositionY; }
        }
        #endregion
		#region UnlockLevel
		long _UnLockLevel;
		[XmlAttribute]
		public long UnlockLevel
		{
			set { _UnLockLevel = value; }
			get { return _UnLockLevel; }
		}
		#endregion

		#endregion

		#region Read

		private static Locations.MapLocation[] _allLocations;

		[XmlIgnore]
		public static MapLocation[] AllLocations
		{
			get
			{
				// The parsed array is cached for the rest of the run; a failed load leaves the
				// cache null.
				if (_allLocations != null) return _allLocations;

				try
				{
					// The file is looked for in the process's current working directory, which
					// need not be the executable's folder.
					using (FileStream fs = new FileStream(Directory.GetCurrentDirectory() + "\\Locations.xml", FileMode.Open))
					{
						XmlSerializer Ser = new XmlSerializer(typeof(MapLocation[]));
						_allLocations = (MapLocation[])Ser.Deserialize(fs);
						return _allLocations;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format("{0}\n {1} {2}", Translator.PhraseFromID(66).Text, Translator.PhraseFromID(67).Text, ex.Message), Translator.PhraseFromID(68).Text, MessageBoxButton.OK, MessageBoxImage.Hand);
					// On any read or parse failure the user is told why and the application is
					// asked to shut down; callers still receive null from this getter.
					App.Current.Shutdown();
					return null;
				}

			}
		}
		
		#endregion
		
		#region Can

		[XmlIgnore]
		public bool CanOpen
		{
			get
			{
				// Compares the hero's level with UnlockLevel; a location whose UnlockLevel equals
				// the hero's level is already open.
				return CurrentGame.player.Level >= UnlockLevel;
			}
		}

		#endregion

		public void Exit()
		{
			
			if (Closed != null)Closed(this, new EventArgs());
		}
	}

	/// <summary>
	/// XmlInclude lets the serializer read and write BattleLocation, TradeLocation and
	/// ResourceLocation items in the Locations list.
	/// </summary>
	[XmlInclude(typeof(BattleLocation))]
	[XmlInclude(typeof(TradeLocation))]
	[XmlInclude(typeof(ResourceLocation))]
	[Serializable]
	public sealed class MapLocation : Location
	{
		#region Width
		double _Width;
		[XmlAttribute]
		public double Width
		{
			set { _Width = value; }
			get { return _Width; }
		}
		#endregion

		#region Height
		double _Height;
		[XmlAttribute]
		public double Height
		{
			set { _Height = value; }
			get { return _Height; }
		}
		#endregion

		[XmlIgnore]
		public string Img
		{
			get
			{
				return "/Engine/Locations/Images/" + ID + ".jpg";
			}
		}
                #region Sub Locations
		List<Location> _Locations;
		[XmlArray]
		public List<Location> Locations
		{
			set { _Locations = value; }
			get { return _Locations; }
		}
		#endregion

		[XmlIgnore]
		public override Brush Background
		{
			get { return Brushes.Indigo; }
		}

		#region Open

		public override void Open()
		{
			var Win = new MapWindow(this);
			Win.Show();
		}
		#endregion
	}
    /// <summary>
    /// Interaction logic for MapWindow.xaml
    /// </summary>
    public sealed partial class MapWindow : Window
    {
        MapLocation location;
        public MapWindow(MapLocation mapLocation)
        {
            InitializeComponent();

            location = mapLocation;
            DataContext = location;
            // The window's DataContext is the map location itself, and the list shows its
            // sub-locations.
            Map.ItemsSource = location.Locations;
        }
        bool IsClosed = false;
        private void ItemSelected(object sender, RoutedEventArgs e)
        {
            Location selectedLocation = Map.SelectedItem as Location;
            if (selectedLocation == null) return;
            // A location above the hero's level stays shut.
            if (!selectedLocation.CanOpen) { Map.UnselectAll(); return; }
            // Subscribes on every selection; OnLocationClosed unsubscribes, so the handler runs once
            // per visit.
            selectedLocation.Closed += new EventHandler(OnLocationClosed);
            Hide();
            // Clearing the selection lets the same location be picked again after it closes; Open
            // runs last, once this window is hidden.
            Map.UnselectAll();
            selectedLocation.Open();
        }

        void OnLocationClosed(object sender, EventArgs e)
        {
            ((Location)sender).Closed -= new EventHandler(OnLocationClosed);
            // Once this window is closing, a sub-location that closes later neither brings it back
            // nor triggers a save.
            if (!IsClosed)
            {
                Show();
                if (CurrentGame.Cfg.IsAutoSaveEnabled)
                {
                    CurrentGame.player.Save();
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IsClosed = true;
            // Exit raises this map's own Closed event, so a parent map window waiting on it shows
            // again.
            location.Exit();
        }
    }
	
}
