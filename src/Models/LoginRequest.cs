/*
 * Carries a username and a password as settable string properties.
 */
namespace BrasaNix.Models
{
	public class LoginRequest
	{
		public LoginRequest()
		{
		}

		public string Username { get; set; }

		public string Password { get; set; }
	}
}
