using System;
using System.Collections.Generic;
using System.Linq;
using ImageMetaData;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Iptc;
using MetadataExtractor.Formats.Jpeg;
using MetadataExtractor.Formats.Photoshop;
using MetadataExtractor.Formats.Xmp;

namespace ImageMetaData_x64
{
	/// <summary>
	/// Counts, lists and removes the metadata of image files: the tags of their Exif (IFD0,
	/// sub-IFD, GPS, interop, thumbnail), IPTC, XMP, Photoshop and JPEG comment directories.
	/// </summary>
	public static class ImageMetaData
	{
		static readonly Type[] s_metaDataDirectories =
		{
			typeof(ExifIfd0Directory), typeof(ExifSubIfdDirectory), typeof(GpsDirectory),
			typeof(ExifInteropDirectory), typeof(ExifThumbnailDirectory), typeof(IptcDirectory),
			typeof(XmpDirectory), typeof(PhotoshopDirectory), typeof(JpegCommentDirectory)
		};

		/// <summary>
		/// The search calls this for every file of an enabled type, so a file that cannot be read
		/// as an image counts 0 instead of throwing.
		/// </summary>
		public static long MetaDataCount(string filename)
		{
			try
			{
				return metaDataDirectories(filename).Sum(directory => directory.Tags.Count);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Throws when the file cannot be read as an image.
		/// </summary>
		public static IImageMetaDataFile Open(string filename)
		{
			ImageMetaDataFile file = new ImageMetaDataFile();
			foreach (var directory in metaDataDirectories(filename))
			{
				foreach (var tag in directory.Tags)
				{
					file.Tags.Add(new KeyValuePair<string, string>(tag.Name, tag.Description));
				}
			}
			return file;
		}

		/// <summary>
		/// Rewrites a JPEG without its APP1 (Exif, XMP), APP13 (IPTC, Photoshop) and COM segments.
		/// Every other segment, and all from the start of scan on, stays byte for byte. The file is
		/// written only once it has been read whole, so a file that is no JPEG, is broken or cannot
		/// be read or written gives false and stays as it was.
		/// </summary>
		public static bool RemoveMetaData(string filename)
		{
			try
			{
				byte[] data = System.IO.File.ReadAllBytes(filename);
				if (data[0] != 0xFF || data[1] != 0xD8)
					return false;
				System.IO.MemoryStream cleaned = new System.IO.MemoryStream();
				cleaned.Write(data, 0, 2);
				int position = 2;
				while (true)
				{
					if (data[position] != 0xFF)
						return false;
					byte marker = data[position + 1];
					if (marker == 0xFF)
					{
						// Fill byte before a marker.
						position++;
						continue;
					}
					if (marker == 0xDA || marker == 0xD9)
					{
						// Start of scan or end of image: the rest is image data.
						cleaned.Write(data, position, data.Length - position);
						break;
					}
					int length = 2 + (data[position + 2] << 8 | data[position + 3]);
					if (marker != 0xE1 && marker != 0xED && marker != 0xFE)
						cleaned.Write(data, position, length);
					position += length;
				}
				System.IO.File.WriteAllBytes(filename, cleaned.ToArray());
				return true;
			}
			catch
			{
				return false;
			}
		}

		static IEnumerable<Directory> metaDataDirectories(string filename)
		{
			return ImageMetadataReader.ReadMetadata(filename).Where(directory => s_metaDataDirectories.Contains(directory.GetType()));
		}

		class ImageMetaDataFile : IImageMetaDataFile
		{
			public IList<KeyValuePair<string, string>> Tags { get; } = new List<KeyValuePair<string, string>>();
		}
	}
}
