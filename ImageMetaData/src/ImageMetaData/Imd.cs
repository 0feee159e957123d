using System;
using ImageMetaData;
using ImageMetaData_32Bit;
using ImageMetaData_64Bit;

namespace ImageMetaData
{
	/// <summary>
	/// Create strong typed Image Meta Data
	/// </summary>
	public class Imd
	{
		public static IImageMetaData CreateInstance()
		{
			// IntPtr.Size is 4 only in a 32-bit process; any other size, including 8, falls to the
			// 64-bit component.
			if (IntPtr.Size == 4)
			{
				return new ImageMetaData32();
			}
			else
			{
				return new ImageMetaData64();
			}
		}
	}
}
