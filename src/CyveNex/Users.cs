/*
 * Keeps the list of known User records, loads it from and saves it to Users.xml in the application
 * data folder, and tracks which user is logged in. UsersData is used through its static Instance,
 * and Start or LoadData must run before lookups see the stored users. Most lookups match usernames
 * case-insensitively while Url matches are exact. The setters change a matching record in place
 * and then rewrite the whole file through Save. Assigning LoggedInUser also switches
 * UserFolderName between Default and a per-user folder under Users.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CyveNex
{
    public class User
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public string UserId { get; set; }
        public string HashedPassword { get; set; }
        public string EncryptedPassword { get; set; }
        public string Url { get; set; }
        public Nullable<bool> FromSubsServer { get; set; }
        public string CertificateSerial { get; set; }
        public string CertificatePublicKey { get; set; }
    }

    public class UsersData : ManageData<User>
    {
        public const string __USERS_FILE = "Users.xml";

        /// <summary>
        /// Relative folder for the current user's data. It stays Default until a user with a
        /// non-empty Username is assigned to LoggedInUser.
        /// </summary>
        public string UserFolderName { get; set; } = "Default";

        /// <summary>
        /// Starts as a placeholder with empty names, so IsLoggedIn reports false before anyone logs
        /// in.
        /// </summary>
        private User _loggedInUser = new User() { Id = Guid.NewGuid(), Username = string.Empty, UserId = string.Empty, HashedPassword = string.Empty, EncryptedPassword = string.Empty };
        public User LoggedInUser
        {
            get { return this._loggedInUser; }
            // Resets the folder first, then for a named user sets it to Users plus the name: for
            // example, alice gives Users\alice, and the user folders are then set up. value must
            // not be null, since its Username is read.
            set
            {
                this._loggedInUser = value;
                this.UserFolderName = "Default";
                if (value.Username != string.Empty)
                {
                    this.UserFolderName = Path.Combine("Users", value.Username);
                    SolvaTix.FolderHelper.SetupUserFolders();
                }
            }
        }

        /// <summary>
        /// Replaces the user directly without going through the setter, so UserFolderName keeps its
        /// last value.
        /// </summary>
        public void ClearLoggedInUser()
        {
            this._loggedInUser = new User();
        }

        /// <summary>
        /// A user counts as logged in only with a non-blank Username, so a name made only of
        /// whitespace counts as logged out.
        /// </summary>
        public bool IsLoggedIn()
        {
            return this.LoggedInUser != null && !string.IsNullOrWhiteSpace(this.LoggedInUser.Username) && this.LoggedInUser.Username.Length > 0;
        }

        public string LoggedInUserName()
        {
            if (this.LoggedInUser != null && !string.IsNullOrWhiteSpace(this.LoggedInUser.Username))
            {
                return this.LoggedInUser.Username;
            }
            return string.Empty;
        }
        public static UsersData Instance { get; private set; } = new UsersData();

        public UsersData()
        {
        }
        public void Start()
        {
            LoadData();
        }

        /// <summary>
        /// Returns false only when the file is missing, leaving the list empty from LoadData's
        /// Clear. A file that fails to deserialize is logged, Items becomes an empty list, and the
        /// method still returns true.
        /// </summary>
        protected override bool Load(Object obj)
        {
            var folder = SolvaTix.AppData.DataFolder;

            var path = Path.Combine(folder, __USERS_FILE);
            if (!File.Exists(path))
                return false;

            var itemslist = new List<User>();

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<User>));

            var reader = new StreamReader(path);
            try
            {
                itemslist = (List<User>)xmlSerializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("Exception reading users file: " + ex.ToString());
            }
            reader.Close();

            // Items is replaced by a new list object rather than refilled.
            Items = itemslist;

            return true;
        }

        /// <summary>
        /// Deletes any existing file and writes the full current list, so each save persists all
        /// users at once.
        /// </summary>
        protected override bool Save(Object obj)
        {
            var folder = SolvaTix.AppData.DataFolder;

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            var path = Path.Combine(folder, __USERS_FILE);
            if (File.Exists(path))
                File.Delete(path);

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<User>));

            var outStream = System.IO.File.Create(path);
            xmlSerializer.Serialize(outStream, this.Items);
            outStream.Close();

            return true;
        }

        /// <summary>
        /// Scans every record without stopping, so when several records match the username
        /// (case-insensitive) and the exact url, the last one wins. With no match, both outputs
        /// stay empty.
        /// </summary>
        internal void GetEncryption(string username, string url, out string serial, out string publickey)
        {
            serial = string.Empty;
            publickey = string.Empty;
            for (var i = 0; i < this.Items.Count; i++)
            {
                if (Items[i].Username.ToLower() == username.ToLower() && Items[i].Url == url)
                {
                    serial = Items[i].CertificateSerial;
                    publickey = Items[i].CertificatePublicKey;
                }
            }
        }

        /// <summary>
        /// Updates every matching record and saves after each one. The result reflects the last
        /// matching record and is false when nothing matched.
        /// </summary>
        internal bool SetEncryption(string username, string url, string serial, string publickey)
        {
            var result = false;

            for (var i = 0; i < this.Items.Count; i++)
            {
                if (Items[i].Username.ToLower() == username.ToLower() && Items[i].Url == url)
                {
                    try
                    {
                        Items[i].CertificateSerial = serial;
                        Items[i].CertificatePublicKey = publickey;
                        this.Save(null);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        SolvaTix.Logging.Instance.LogMessage("SetEncryption exception for user:" + username + ", url:" + url + ", serial: " + serial + ", public key: " + publickey + " - " + ex.ToString());
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches by username only and keeps the last match. A null FromSubsServer is read as
        /// false.
        /// </summary>
        internal void GetUrl(string username, out string url, out bool fromSubsServer)
        {
            url = string.Empty;
            fromSubsServer = false;
            for (var i = 0; i < this.Items.Count; i++)
            {
                if (Items[i].Username.ToLower() == username.ToLower())
                {
                    url = Items[i].Url;
                    fromSubsServer = Items[i].FromSubsServer.GetValueOrDefault();
                }
            }
        }

        /// <summary>
        /// Stores fromSubsServer as given, including null, on each record with that username, and
        /// saves after each one.
        /// </summary>
        internal bool SetUrl(string username, string url, Nullable<bool> fromSubsServer)
        {
            var result = false;

            for (var i = 0; i < this.Items.Count; i++)
            {
                if (Items[i].Username.ToLower() == username.ToLower())
                {
                    try
                    {
                        Items[i].Url = url;
                        Items[i].FromSubsServer = fromSubsServer;
                        this.Save(null);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        SolvaTix.Logging.Instance.LogMessage("SetUrl exception for user:" + username + ", url:" + url + " - " + ex.ToString());
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the other lookups, this compares usernames exactly, so Alice and alice differ. It
        /// returns -1 when the name is absent.
        /// </summary>
        protected int IndexOfUser(string username)
        {
            for (var i = 0; i < this.Items.Count; i++)
                if (this.Items[i].Username == username)
                    return i;

            return -1;
        }
        /// <summary>
        /// Finds the user by Id and assigns it through the LoggedInUser setter so the user folder
        /// is prepared. Returns false when no record has that Id.
        /// </summary>
        public bool SetLoggedInUser(Guid id)
        {
            var result = false;
            try
            {
                var itemlogged = this.Items.Find(u => u.Id == id);
                if (itemlogged != null)
                {
                    this.LoggedInUser = itemlogged;
                    result = true;
                }
            }
            catch (Exception e)
            {
                SolvaTix.Logging.Instance.LogMessage("Cannot find the remembered user with id = " + id.ToString() + ": " + e.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// When user logs in we need to check they exist in our data
        /// </summary>
        public bool VerifyLocalUser(string username, string password, ref User itemlogged)
        {
            var result = false;
            try
            {
                itemlogged = null;
                if (!string.IsNullOrWhiteSpace(username))
                {
                    // The name Default is accepted without any password check, and itemlogged
                    // stays null.
                    if (username == "Default")
                    {
                        result = true;
                    }
                    else
                    {
                        // The password is hashed once and compared with each stored hash. The loop
                        // stops at the first record whose username (case-insensitive) and hash
                        // both match.
                        var hashedpassword = SolvaTix.Hash.HashString(password);
                        for (var i = 0; i < this.Items.Count && result == false; i++)
                        {
                            var item = this.Items[i];

                            result = item.Username.ToLower() == username.ToLower() && hashedpassword == item.HashedPassword;
                            if (result == true)
                            {
                                itemlogged = item;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("VerifyLocalUser exception:" + ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Matches on exact Username and Url. For an existing record, only the two password fields
        /// are copied over, with a save for each field that changed, and the stored record is
        /// returned. Otherwise loginUser itself is added and saved.
        /// </summary>
        public User AddOrUpdateUser(User loginUser)
        {
            foreach (var item in this.Items)
            {
                if (item.Username == loginUser.Username && item.Url == loginUser.Url)
                {
                    if (item.EncryptedPassword != loginUser.EncryptedPassword)
                    {
                        item.EncryptedPassword = loginUser.EncryptedPassword;
                        Save(null);
                    }
                    if (item.HashedPassword != loginUser.HashedPassword)
                    {
                        item.HashedPassword = loginUser.HashedPassword;
                        Save(null);
                    }
                    return item;
                }
            }
            AddUser(loginUser, true);

            return loginUser;
        }

        /// <summary>
        /// Add a user to the array
        /// </summary>
        public bool AddUser(User user, bool bSave)
        {
            try
            {
                // Any record with the same username, compared case-insensitively, is removed
                // first, so the list keeps one record per name whatever its Url.
                this.RemoveUser(user.Username, false);
                this.Add(user);
                if (bSave)
                {
                    this.Save(null);
                }
                return true;
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("AddUser exception:" + ex);
            }
            return false;
        }

        /// <summary>
        /// Remove a user from the array
        /// </summary>
        protected bool RemoveUser(string Username, bool bSave)
        {
            try
            {
                //Remove from list
                for (var i = Items.Count - 1; i >= 0; i--)
                {
                    // Walks backwards so that RemoveAt does not shift the indexes still to be
                    // visited.
                    if (Items[i].Username.ToLower() == Username.ToLower())
                        this.RemoveAt(i);
                }

                if (bSave)
                {
                    this.Save(null);
                }
                return true;
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("RemoveUser exception:" + ex);
            }
            return false;
        }

        /// <summary>
        /// Find a user in the array and return it
        /// </summary>
        public User GetUserDetails(string Username)
        {
            try
            {
                // Returns the first case-insensitive match, or null when there is none.
                return this.Items.Find(u => u.Username.ToLower() == Username.ToLower());
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("GetUserDetails (with encryption keys) exception:" + ex);
            }
            return null;
        }

        /// <summary>
        /// Reloads from disk and reports whether any users were read. A load exception is logged,
        /// and the current list count is used.
        /// </summary>
        public bool FileExists()
        {
            try
            {
                this.LoadData();
            }
            catch (Exception ex)
            {
                SolvaTix.Logging.Instance.LogMessage("Could not load users data: " + ex.Message);
            }

            return (this.Items.Count > 0);
        }

        /// <summary>
        /// Loads from disk only when the list is empty, so a list already in memory is used as it
        /// is. Names keep their stored order and casing.
        /// </summary>
        public List<String> GetUserNames()
        {
            var result = new List<string>();
            if (this.Items == null || this.Items.Count == 0)
            {
                this.LoadData();
            }
            if (this.Items != null && this.Items.Count > 0)
            {
                foreach (User user in this.Items)
                {
                    result.Add(user.Username);
                }
            }

            return result;
        }
    }
}
