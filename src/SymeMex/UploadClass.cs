/*
 * Maps upload types to the media sources offered for them, converts source types to and from their
 * display labels, and defines MediaData, which carries the parsed details of one media button
 * click.
 */
using System;
using SymeMex.Models;
using SolvaTix;

namespace SymeMex
{
    public static class SourceSelection
    {
        /// <summary>
        /// Only Camera and ImageLibrary have labels; any other source gives an empty string.
        /// </summary>
        public static string Label(this SourceType sourceType )
        {
            string output = string.Empty;
            switch(sourceType)
            {
                case SourceType.Camera:
                    output = "Take A Photo"; break;
                case SourceType.ImageLibrary:
                    output = "Choose An Image"; break;
            }
            return output;
        }
        /// <summary>
        /// Return the list of source options dependent on the upload type
        /// </summary>
        /// <param name="uploadType"></param>
        /// <returns></returns>
        public static SourceType[] SourceOptions(this UploadType uploadType)
        {
            // Audio and voice offer only the microphone; photo, signature and any other type offer
            // the camera and the image library.
            switch (uploadType)
            {
                case UploadType.Audio:
                case UploadType.Voice:
                    return new SourceType[] { SourceType.Microphone };
                case UploadType.Photo:
                case UploadType.Signature:
                default:
                    return new SourceType[] {SourceType.Camera, SourceType.ImageLibrary};

            }
        }

        /// <summary>
        /// Reverses Label by exact, case-sensitive comparison against each enum value's label, and
        /// returns NoSelection when nothing matches.
        /// </summary>
        public static SourceType SourceTypeEnum(string label)
        {
            foreach (SourceType choice in Enum.GetValues(typeof(SourceType)))
            {
                if (label == Label(choice))
                {
                    return choice;
                }
            }
            return SourceType.NoSelection;
        }
    }

    public class MediaData : IDisposable
    {
        public UploadType TypeOfUpload { get; set; }
        public SourceType Source { get; set; }
        public string FieldId { get; set; }
        public ImageSize ImageSize { get; set; }
        public string ButtonId { get; set; }
        public MediaClickOptions Action { get; set; }
        public string FieldName { get; set; }

        #region IDisposable members

        /// <summary>
        /// Holds no resources, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
            //nothing to remove
        }

        #endregion
    }
}
