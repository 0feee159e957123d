namespace ImageMetaData
{
	/// <summary>
	/// Summary description for IImageMetaData.
	/// </summary>
	public interface IImageMetaData
	{
		/// <summary>
		/// Callers see only this interface, so both bit-width classes must keep identical members.
		/// </summary>
		long MetaDataCount(string filename);
		bool RemoveMetaData(string filename);
		IImageMetaDataFile Open(string filename);
	}
}
