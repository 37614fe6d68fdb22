/*
 * Stores an account with its password as hash and salt bytes; UserName starts empty and
 * CreatedDate takes local time on construction.
 */
using System;

namespace TimeTrack.Data.UserModels
{
    public class User
    {
        public int Id { get; set; }

        public string UserName { get; set; } = string.Empty;

        public byte[] PasswordHash { get; set; }

        public byte[] PasswordSalt { get; set; }

        public DateTime CreatedDate { get; set; } = DateTime.Now;

        public User()
        {
            
        }
    }
}
