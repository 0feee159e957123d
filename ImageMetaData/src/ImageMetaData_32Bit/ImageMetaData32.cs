/*
 * Forwards each IImageMetaData call unchanged to the x86 static ImageMetaData class;
 * Imd.CreateInstance picks this class when IntPtr.Size is 4.
 */
using ImageMetaData;

namespace ImageMetaData_32Bit
{
	/// <summary>
	/// Summary description for ImageMetaData32.
	/// </summary>
	public class ImageMetaData32 : IImageMetaData
	{
		#region IImageMetaData Members

		public long MetaDataCount(string filename)
		{
			return ImageMetaData_x86.ImageMetaData.MetaDataCount(filename);
		}

		public bool RemoveMetaData(string filename)
		{
			return ImageMetaData_x86.ImageMetaData.RemoveMetaData(filename);
		}

		/// <summary>
		/// Hands back the x86 library's file object as is, without wrapping it.
		/// </summary>
		public IImageMetaDataFile Open(string filename)
		{
			return ImageMetaData_x86.ImageMetaData.Open(filename);
		}
		#endregion
	}
}
