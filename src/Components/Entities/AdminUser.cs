/*
 * Admin account record whose properties wrap private fields with no checks, so any value,
 * including null strings, is stored as given.
 */
using System;

namespace Components.Entities
{
    /// <summary>
    /// Runtime serialization covers the private fields behind these properties.
    /// </summary>
    [Serializable]
    public class AdminUser
    {
        public AdminUser()
        {
        }

        private int user_id;

        public int User_id
        {
            get { return user_id; }
            set { user_id = value; }
        }

        private string username;

        public string Username
        {
            get { return username; }
            set { username = value; }
        }
       private string userpwd;

        public string Userpwd
        {
            get { return userpwd; }
            set { userpwd = value; }
        }
       private DateTime regtime;

        public DateTime Regtime
        {
            get { return regtime; }
            set { regtime = value; }
        }
       private string loginip;

        public string Loginip
        {
            get { return loginip; }
            set { loginip = value; }
        }
       private DateTime lastlogintime;

        public DateTime Lastlogintime
        {
            get { return lastlogintime; }
            set { lastlogintime = value; }
        }
    }
}
