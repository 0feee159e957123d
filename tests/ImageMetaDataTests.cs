/*
 * Tests the image metadata helper on temp copies: a photo with Exif tags must be counted, listed
 * and cleaned to a file byte-identical with a reference, and a text file named .jpg must count
 * zero, stay unchanged and fail to open.
 */
using System;
using System.IO;
using System.Linq;
using ImageMetaData;
using Xunit;

namespace ThisApp.Tests
{
    public class ImageMetaDataTests
    {
        static string copyOf(string name)
        {
            // The GUID prefix gives each copy its own name, and the files under data are only
            // read.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + name);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), path);
            return path;
        }

        [Fact]
        public void PhotoWithMetaDataIsCountedListedAndCleaned()
        {
            IImageMetaData helper = Imd.CreateInstance();
            string photo = copyOf("photo.jpg");

            Assert.True(helper.MetaDataCount(photo) > 0);
            Assert.Contains(helper.Open(photo).Tags, tag => tag.Key == "Make" && tag.Value == "TestCam");

            Assert.True(helper.RemoveMetaData(photo));
            Assert.Equal(0, helper.MetaDataCount(photo));
            // Only the metadata segments are gone: the rest is the photo as it was before they were added.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "clean.jpg")), File.ReadAllBytes(photo));
        }

        [Fact]
        public void FileThatIsNoJpegIsLeftAlone()
        {
            IImageMetaData helper = Imd.CreateInstance();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllText(path, "no image");

            // Counting is expected to swallow the failure, removing to report false without
            // writing, and opening to let the exception through.
            Assert.Equal(0, helper.MetaDataCount(path));
            Assert.False(helper.RemoveMetaData(path));
            Assert.Equal("no image", File.ReadAllText(path));
            Assert.ThrowsAny<Exception>(() => helper.Open(path));
        }
    }
}
