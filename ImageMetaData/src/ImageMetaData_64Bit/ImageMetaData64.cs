/*
 * Forwards each IImageMetaData call unchanged to the x64 static ImageMetaData class;
 * Imd.CreateInstance picks this class whenever IntPtr.Size is not 4.
 */
using ImageMetaData;

namespace ImageMetaData_64Bit
{
	/// <summary>
	/// Summary description for ImageMetaData64.
	/// </summary>
	public class ImageMetaData64 : IImageMetaData
	{
		#region IImageMetaData Members

		public long MetaDataCount(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.MetaDataCount(filename);
		}

		public bool RemoveMetaData(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.RemoveMetaData(filename);
		}

		/// <summary>
		/// Hands back the x64 library's file object as is, without wrapping it.
		/// </summary>
		public IImageMetaDataFile Open(string filename)
		{
			return ImageMetaData_x64.ImageMetaData.Open(filename);
		}
		#endregion
	}
}
