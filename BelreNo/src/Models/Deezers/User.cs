/*
 * Defines two user shapes. User copies id, name, tracklist and type from a UserResponse.
 * UserDeezer holds a session's access token, validity flag and status, and these are only set
 * directly.
 */
using System;
using BelreNo.Services.APIDeezer;

namespace BelreNo.Models.Deezers
{
    public class User
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Tracklist { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// There is no null check here, so a null user throws NullReferenceException on the first
        /// read.
        /// </summary>
        public User(UserResponse user)
        {
            Id = user.Id;
            Name = user.Name;
            Tracklist = user.Tracklist;
            Type = user.Type;
        }

    }
    public class UserDeezer
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string AccessToken { get; set; }
        public bool IsSessionValid { get; set; }
        public int Status { get; set; }
    }
}
