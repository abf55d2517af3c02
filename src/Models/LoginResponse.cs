/*
 * Holds a single token string that is set after construction.
 */
namespace BrasaNix.Models
{
	public class LoginResponse
	{
		public LoginResponse()
		{
		}

		public string Token { get; set; }
	}
}
