using System.Collections.Generic;

namespace ImageMetaData
{
	/// <summary>
	/// The metadata of one image file, as the metadata viewer lists it.
	/// </summary>
	public interface IImageMetaDataFile
	{
		/// <summary>
		/// Name (Key) and value (Value) of each metadata tag.
		/// </summary>
		IList<KeyValuePair<string, string>> Tags { get; }
	}
}
