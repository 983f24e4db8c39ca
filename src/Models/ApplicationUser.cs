/*
 * User type that adds no members of its own to IdentityUser.
 */
using Microsoft.AspNet.Identity.EntityFramework;

namespace ZenbeRia.Models
{
    public class ApplicationUser : IdentityUser
    {
    }
}
