// Stand-in for Prime31's P31Error: the error the social plug-ins hand to their failure events.
namespace Prime31
{
	public class P31Error
	{
		public string message { get; set; }
	}
}
