// Sign-in stand-in: every caller is one signed-in user who holds the permission names set to true
// under "Permissions" in the settings. A policy name not held is refused; an empty one is not checked.
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Users;

public class CurrentUser(IConfiguration configuration) : ITransientDependency
{
    public void CheckPolicy(string policyName)
    {
        if (!string.IsNullOrEmpty(policyName) && !configuration.GetValue<bool>("Permissions:" + policyName))
        {
            throw new AbpAuthorizationException($"The permission {policyName} is not granted.");
        }
    }
}

public class AbpAuthorizationException(string message) : AbpException(message);
