// Stand-in for the charting platform: replaces the WPF brushes of System.Windows.Media, which do not run here.
// A brush is a colour known by its name.
namespace System.Windows.Media
{
	public class Brush
	{
		public Brush(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override bool Equals(object obj)
		{
			Brush other = obj as Brush;
			return other != null && other.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public static class Brushes
	{
		public static readonly Brush Blue		= new Brush("Blue");
		public static readonly Brush Coral		= new Brush("Coral");
		public static readonly Brush DarkCyan	= new Brush("DarkCyan");
		public static readonly Brush DarkGray	= new Brush("DarkGray");
		public static readonly Brush DodgerBlue	= new Brush("DodgerBlue");
		public static readonly Brush Gray		= new Brush("Gray");
		public static readonly Brush Green		= new Brush("Green");
		public static readonly Brush Maroon		= new Brush("Maroon");
		public static readonly Brush Olive		= new Brush("Olive");
		public static readonly Brush Red		= new Brush("Red");
		public static readonly Brush Yellow		= new Brush("Yellow");
	}
}
