/*
 * Name, last name and email of an Apple account.
 */
namespace GarteTia.Model
{
    public class AppleAccount
    {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
