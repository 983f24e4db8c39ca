// Stand-in for ASP.NET Identity and OWIN, which are not served here: the one Identity type that
// ApplicationDbContext derives from, with the constructor it calls, and the namespaces that the
// controllers import but never use.
using System.Data.Entity;

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUser
    {
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        public IdentityDbContext(string nameOrConnectionString, bool throwIfV1Schema)
            : base(nameOrConnectionString)
        {
        }
    }
}

namespace Microsoft.AspNet.Identity.Owin
{
}

namespace Microsoft.Owin.Security
{
}
