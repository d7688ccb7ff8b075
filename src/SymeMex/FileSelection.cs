using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SymeMex.Models;
using SolvaTix;

namespace SymeMex
{
    /// <summary>
    /// This class handles the uploading of the photo and signature attachments
    /// </summary>
    public static class FileSelection
    {
        private static ISurveyUI _context;

        /// <summary>
        /// Stores the parsed button data on the survey model, where the file dialog and attach
        /// steps read it later.
        /// </summary>
        internal static void ParseUploadClass(string selection)
        {
            MediaClickOptions action;
            UploadType type;
            string id, name;
            ImageSize imageSize;
            ParseUploadClass(selection, out action, out type, out id, out name, out imageSize);
            MediaData data = new MediaData()
            {
                ButtonId = selection,
                TypeOfUpload = type,
                FieldId = id,
                FieldName = name,
                ImageSize = imageSize,
                Action = action
            };
            Utils.Locator.Survey.MediaData = data;
        }

        /// <summary>
        /// The selection is "action_type_[size_]name"; fewer than three parts leaves all the
        /// defaults, an upload of a medium photo with empty id and name.
        /// </summary>
        public static void ParseUploadClass(string selection, out MediaClickOptions action, out UploadType type, out string id, out string name, out ImageSize imageSize)
        {
            action = MediaClickOptions.Upload;
            type = UploadType.Photo;
            name = string.Empty;
            id = string.Empty;
            imageSize = ImageSize.Medium;
            string[] bits = selection.Split('_');
            // Action and type fall back to Upload and Photo when their part is not a known name,
            // ignoring case.
            if (bits.Length >= 3)
            {
                //determine action
                if (!Enum.TryParse(bits[0], true, out action))
                {
                    action = MediaClickOptions.Upload;
                }

                //determine uploadtype
                if (!Enum.TryParse(bits[1], true, out type))
                {
                    type = UploadType.Photo;
                }

                //if photo, expect size in third position
                if (type == UploadType.Photo)
                {
                    // When the third part is a size and a fourth part follows, the name is the fourth
                    // part; with only three parts the third is the name.
                    if (bits.Length > 3 && Enum.TryParse(bits[2], true, out imageSize))
                    {
                        name = bits[3];                       
                    }
                    else
                    {
                        imageSize = ImageSize.Medium;
                        name = bits[2];                        
                    }
                }
                else //if NOT photo, wer expect third position to be name
                {
                    name = bits[2];                   
                }

                // The field id always ends in "_1" and the name is the same text without it; e.g.
                // "sig" gives id "sig_1", and "sig_1" gives name "sig".
                if (name.EndsWith("_1", StringComparison.CurrentCulture))
                {
                    id = name;
                    // Replace removes every "_1" in the text, not only the final one.
                    name = id.Replace("_1", "");
                }
                else
                {
                    id = name + "_1";
                }             
            }
        }

        /// <summary>
        /// Resize and copy the image
        /// </summary>
        /// <param name="originalPath"></param>
        /// <param name="newPath"></param>
        /// <param name="imageSize"></param>
        /// <param name="thumbheight"></param>
        public static void ImageResizeAndCopy(string originalPath, string newPath, ImageSize imageSize, out int thumbheight)
        {
            // Stays 0 if resizing fails, which later tells the thumbnail code to set no height.
            thumbheight = 0;
            try
            {
                using (Image image = new Image())
                {
                    if (image.ResizeAndSave(originalPath, (int)imageSize, newPath))
                    {
                        thumbheight = image.ThumbnailHeight;
                        Logging.Instance.LogMessage("Resized and saved image (new size: " + imageSize.ToString() + " ) to " + newPath);
                    }
                    else
                    {
                        // When resizing reports failure, the original file is copied unchanged,
                        // overwriting any file already at the target.
                        File.Copy(originalPath, newPath, true);
                        Logging.Instance.LogMessage("Copied image from " + originalPath + " to " + newPath);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Instance.LogMessage("Exception whilst resizing image: " + e.ToString());
                // A copy that also fails here throws to the caller.
                File.Copy(originalPath, newPath, true);
            }
        }

        /// <summary>
        /// Called to update the control in the survey display with the file path
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="thumbnailHeight"></param>
        public static void AttachFileToSurvey(string filepath, int thumbnailHeight)
        {
           // Uses the media data set by the last parsed button click.
           var mediadata = Utils.Locator.Survey.MediaData;
            AttachFileToSurvey(filepath, mediadata.TypeOfUpload, mediadata.FieldId, mediadata.FieldName, mediadata.ButtonId, thumbnailHeight);
        }

        /// <summary>
        /// Called to update the control in the survey display with the file path
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="thumbnailHeight"></param>
        public static void AttachFileToSurvey(string filepath, UploadType type, string id, string name, string buttonId, int thumbnailHeight)
        {
            bool success = false;
            String js = string.Empty;
            // A field that already has an attachment records the new file, then deletes the old one
            // unless the new copy replaced it at the same path; a failed delete only leaves the old
            // file behind.
            if (Utils.Locator.Survey.Attachments.ContainsKey(id))
            {                
                string oldFile = Utils.Locator.Survey.Attachments[id];               
                Logging.Instance.LogMessage("Updated attachment for field " + id + " from " + oldFile + "to " + filepath);
                try
                {
                    Utils.Locator.Survey.Attachments[id] = filepath;
                    success = true;
                    if (!string.Equals(oldFile, filepath, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(oldFile);
                    }
                }
                catch (Exception e)
                {
                    Logging.Instance.LogMessage("Could not delete old attachment for " + id + ": " + oldFile + " - exception is " + e.ToString());
                }
            }
            else
            {
                // Only a new attachment checks that the file exists; a replacement skips that
                // check.
                if (!File.Exists(filepath))
                {
                    Logging.Instance.LogMessage("Could not find file for id: " + id);
                    js = "alert('file not found'); ";
                    success = false;
                }
                else
                {
                    Utils.Locator.Survey.Attachments.Add(id, filepath);
                    Logging.Instance.LogMessage("Added " + filepath + " to attachments list for id " + id);
                    success = true;
                }
            }

            if (success)
            {
                //need to get the buttonId & set adjacent control to say that the
                // file as been attached & it can be removed
                js = "var ctrl = document.getElementById('" + EscapeForJs(id) + "'); if (ctrl) { ctrl.value = '[file]" + EscapeForJs(Path.GetFileName(filepath)) + "[/file]'; } ";
                js += "else { alert('ctrl not found: id is " + EscapeForJs(id) + "' ); } ";

                //locate the element to reference the new control
                js += "var button = document.getElementById('" + EscapeForJs(buttonId) + "'); ";

                //create the new element for the remove button
                js += "var parent = button.parentNode; ";
                // Built like a button selection, so its "remove_type_name" form matches the name
                // the parser above expects.
                var removeId = EnumHandler.GetStringValue(MediaClickOptions.Remove) + "_" + type.ToString().ToLower() + "_" + name;
                js += "var btnRemove = document.getElementById('" + EscapeForJs(removeId) + "'); ";
                // The Remove button is created only once, so repeat attachments do not add more.
                js += "if (btnRemove == null) { ";
                js += "btnRemove = document.createElement('input'); ";
                js += "btnRemove.setAttribute('type', 'button'); ";
                js += "btnRemove.setAttribute('value', 'Remove'); ";
                js += "btnRemove.setAttribute('style', 'margin-left:20px'); ";
                js += "btnRemove.setAttribute('id', '" + EscapeForJs(removeId) + "'); ";
                js += "btnRemove.setAttribute('onclick', " + Utils.Locator.Survey.MediaCall(MediaClickOptions.Remove,
                    type.ToString().ToLower(), name) + ");";
                js += "parent.insertBefore(btnRemove, button.nextSibling); ";
                js += "} ";
                switch (type)
                {
                    case UploadType.Photo:
                    case UploadType.Signature:
                        //for a photo or signature, show a thumbnail of the image underneath the file path:
                        //first remove the original thumbnail if there is one already
                    
                        //get the div for the image

                        js += "var oldImg = document.getElementById('" + EscapeForJs(name) + "_thumbnail'); ";
                        js += "if (oldImg) { oldImg.parentNode.removeChild(oldImg); } ";
                        js += "var oImg = document.createElement('img'); ";
                        js += "oImg.setAttribute('id', '" + EscapeForJs(name) + "_thumbnail'); ";

                        // Backslashes become forward slashes to form a file URL the page can load.
                        js += "oImg.setAttribute('src', 'file://" + EscapeForJs(filepath.Replace("\\", "/")) + "'); ";
                        js += "oImg.setAttribute('width', '50px'); ";
                        js += "oImg.style.width='50px'; ";
                        
                        // Without a known height only the width is fixed at 50px.
                        if (thumbnailHeight > 0)
                        {
                            js += "oImg.setAttribute('height', '" + thumbnailHeight.ToString() + "px'); ";
                            js += "oImg.style.height= '" + thumbnailHeight.ToString() + "px'; ";
                        }
                        js += "parent.insertBefore(oImg, button.nextSibling);";
                        break;
                    default:
                        js += "var oLabel = document.getElementById('" + EscapeForJs(name) + "_info_label'); ";
                        js += "var insertLabel = false; ";
                        js += "if (oLabel == null) { ";
                        js += "insertLabel = true; ";
                        js += "oLabel = document.createElement('label'); ";
                        js += "oLabel.setAttribute('id', '" + EscapeForJs(name) + "_info_label'); } ";
                        js += "oLabel.innerHTML = '&nbsp;File attached'; ";
                        js += "if (insertLabel == true) { ";
                        js += "oLabel.setAttribute('for', button.id); ";
                        js += "parent.insertBefore(oLabel, button.nextSibling); }";
                        break;
                }
            }
            // Script runs for a success and for a missing file alert.
            if (js != string.Empty)
            {
                Utils.Locator.Survey.DoRunJavascript(js, true);
            }
        }

        /// <summary>
        /// Escape a value for use inside a single-quoted javascript string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeForJs(string value)
        {
            // Null or empty values pass through unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Backslashes are escaped before quotes, so the backslash added for a quote is not
            // escaped again.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Handle a click on the file upload button
        /// </summary>
        public static void HandleFileUploadClick(ISurveyUI surveyUI, string selection)
        {
            // Keeps the display that raised the click.
            _context = surveyUI;

            ParseUploadClass(selection);
            OpenFileDialog dialog = new OpenFileDialog();
            try
            {
                var uploadType = Utils.Locator.Survey.MediaData.TypeOfUpload;
                // Signature and other types get no filter, so the dialog shows all files.
                switch (uploadType)
                {
                    case UploadType.Photo:
                        dialog.DefaultExt = ".jpg";
                        dialog.Filter = "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|GIF Files (*.gif)|*.gif";
                        break;
                    case UploadType.Audio:
                    case UploadType.Voice:
                        dialog.DefaultExt = ".m4a"; 
                        dialog.Filter = "MPEG-4 Audio (*.m4a)|*.m4a|Advanced Audio Cocdec (*.aac)|*.aac|MP3 (*.mp3)|*.mp3|Matroska (*.mka)|*.mka|Ogg Vorbis Audio (*.ogg)|*.ogg|Windows Media (*.wma)|*.wma";
                        break;
                }

                Nullable<bool> result = dialog.ShowDialog();

                // A null result, like true, is treated as accepted.
                if (result != false)
                {
                    string filepath = dialog.FileName;
                    if (!string.IsNullOrEmpty(filepath))
                    {
                        // The copy keeps the source file name in the attachments folder, so two
                        // files with the same name target the same path.
                        string newpath = Path.Combine(Utils.Locator.Survey.AttachmentsSavePath(), Path.GetFileName(filepath));
                        CopyAndAttach(filepath, newpath,  Utils.Locator.Survey.MediaData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog, copy or attach are only written to the console.
                Console.WriteLine("Excpetion caught in SelectPicture " + ex.ToString());
            }
        }

        /// <summary>
        /// Copy the file to the target attachments folder and set the attachment property in the current definition
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="mediaData"></param>
        private static void CopyAndAttach(string sourcefilepath, string filepath, MediaData mediaData)
        {
             switch (mediaData.TypeOfUpload)
                {
                    case UploadType.Photo:
                        {
                            int thumbheight = 0;
                            ImageResizeAndCopy(sourcefilepath, filepath, mediaData.ImageSize, out thumbheight);
                            AttachFileToSurvey(filepath, thumbheight);
                        }
                       break;
                    default: 
                        // Like the photo path, a file with the same name is overwritten.
                        File.Copy(sourcefilepath, filepath, true);
                        AttachFileToSurvey(filepath, 0); 
                        break;
                }           
        }
    }
}
