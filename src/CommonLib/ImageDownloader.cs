/*
 * Declares ImageDownloader with no members, so it holds no state or behavior.
 */
namespace CommonLib
{
	public class ImageDownloader
	{
	}
}
