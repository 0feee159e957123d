using ImageMetaData;

namespace ImageMetaData_x86
{
	/// <summary>
	/// The component for 32-bit processes. Managed code runs in either width, so every call goes
	/// to the one implementation in ImageMetaData_x64.
	/// </summary>
	public static class ImageMetaData
	{
		public static long MetaDataCount(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.MetaDataCount(filename);
		}

		public static bool RemoveMetaData(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.RemoveMetaData(filename);
		}

		public static IImageMetaDataFile Open(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.Open(filename);
		}
	}
}
