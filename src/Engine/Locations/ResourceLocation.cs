/*
 * A location whose resource list and tool class are read from XML, and which opens a
 * ResourceWindow for itself. Current returns the global player on each read rather than holding
 * its own copy.
 */
using System.Windows.Media;
using System.Xml.Serialization;

namespace WelsaLia.Engine.Locations
{
	public sealed class ResourceLocation : Location
	{

		#region Resources
		ResourceInfo[] _Resources;
		[XmlArray]
		public ResourceInfo[] Resources
		{
			set { _Resources = value; }
			get { return _Resources; }
		}
		#endregion

		#region ToolClass
		ToolClasses _ToolClass;
		[XmlAttribute]
		public ToolClasses ToolClass
		{
			set { _ToolClass = value; }
			get { return _ToolClass; }
		}
		#endregion

		[XmlIgnore]
		public override Brush Background
		{
			get { return Brushes.Brown; }
		}

		[XmlIgnore]
		public Player Current
		{
			get { return CurrentGame.player; }
		}
		#region Open

		public override void Open()
		{
			ResourceWindow Win = new ResourceWindow(this);
			Win.Show();
		}

		#endregion
	}
}
