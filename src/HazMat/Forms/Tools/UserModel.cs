/*
 * A plain data holder with only an email address.
 */
namespace HazMat.Forms.Tools
{
    public class UserModel
    {
        public string Email { get; set; }
    }
}
