/*
 * Issues a login response: Authenticate gets a user from AuthenticateUser, then GenerateToken
 * signs a JWT for that user, and both are returned together. The token carries only the user's id
 * as a claim, expires seven days after issue and is signed with HMAC-SHA256 using a key read from
 * an environment variable, so that variable must be set before any call.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using TimeTrack.Data.Services;
using TimeTrack.Data.UserModels;

namespace TimeTrack.Business.Managers
{
    public static class AuthenticationService
    {
        public static AuthenticationResponse Authenticate(UserLogin login)
        {
            AuthenticatedUser user = AuthenticateUser(login);

            string token = GenerateToken(user);

            return new AuthenticationResponse
            {
                User = user,
                Token = token
            };
        }

        public static AuthenticatedUser AuthenticateUser(UserLogin login)
        {
            return new AuthenticatedUser
            {
                Id = 1,
                FirstName = "test",
                LastName = "user",
                Username = "testuser"
            };
        }

        private static string GenerateToken(AuthenticatedUser login)
        {
            JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();
            // The signing key is read from the environment, never kept in the code.
            byte[] key = Encoding.ASCII.GetBytes(Environment.GetEnvironmentVariable("TIMETRACK_JWT_SIGNING_KEY"));
            SecurityTokenDescriptor descriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim("id", login.Id.ToString()),
                }),

                Expires = DateTime.UtcNow.AddDays(7),

                SigningCredentials =
                    new SigningCredentials(new SymmetricSecurityKey(key),
                        SecurityAlgorithms.HmacSha256Signature),
            };



            // CreateToken builds the signed token from the descriptor, and WriteToken serializes
            // it to the compact header.payload.signature string that is returned.
            SecurityToken token = handler.CreateToken(descriptor);

            return handler.WriteToken(token);
        }
    }
}
