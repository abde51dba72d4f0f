// HTTP stand-in for ABP's auto API controllers: POST /api/app/{Service}/{Method} calls a method of an
// application service interface. The body holds one property per parameter, named as the parameter;
// a missing one is a new DTO or the value's default. Each call runs in one transaction, committed at the
// end and rolled back on any exception. Errors reply {"error": {"message": …}} with 403, 404 or 400.
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Modularity;
using Volo.Abp.Users;

namespace Volo.Abp.AspNetCore.Mvc;

public static class AutoApiControllers
{
    public static void MapAutoApiControllers<TDbContext>(this WebApplication app) where TDbContext : DbContext
    {
        // ComponentTrackAreaGroup for IComponentTrackAreaGroupAppService
        var serviceTypes = app.Services.GetRequiredService<IModuleContainer>().Modules
            .Select(m => m.Assembly).Distinct().SelectMany(a => a.GetTypes())
            .Where(t => t.IsInterface && t.Name.EndsWith("AppService") && t.IsAssignableTo(typeof(IApplicationService)))
            .ToDictionary(t => t.Name[1..^"AppService".Length]);

        app.MapPost("/api/app/{service}/{method}", async (string service, string method, HttpContext http) =>
        {
            var serviceType = serviceTypes.GetValueOrDefault(service);
            var methodInfo = serviceType?.GetInterfaces().Prepend(serviceType)
                .SelectMany(t => t.GetMethods()).FirstOrDefault(m => m.Name == method + "Async");
            if (methodInfo == null)
            {
                return Results.NotFound();
            }

            var body = http.Request.ContentLength > 0
                ? await http.Request.ReadFromJsonAsync<Dictionary<string, JsonElement>>()
                : [];
            var arguments = methodInfo.GetParameters().Select(p => body.TryGetValue(p.Name!, out var value)
                ? value.Deserialize(p.ParameterType, JsonSerializerOptions.Web)
                : p.ParameterType == typeof(string) ? null : Activator.CreateInstance(p.ParameterType)).ToArray();

            var dbContext = http.RequestServices.GetRequiredService<TDbContext>();
            await using var transaction = await dbContext.Database.BeginTransactionAsync();
            try
            {
                var task = (Task)methodInfo.Invoke(http.RequestServices.GetRequiredService(serviceType), arguments)!;
                await task;
                await dbContext.SaveChangesAsync();
                await transaction.CommitAsync();
                return Results.Json(methodInfo.ReturnType.GetProperty("Result")?.GetValue(task));
            }
            catch (Exception exception)
            {
                var status = exception switch
                {
                    AbpAuthorizationException => 403,
                    EntityNotFoundException => 404,
                    UserFriendlyException => 400,
                    _ => 500
                };
                return Results.Json(new { error = new { message = exception.Message } }, statusCode: status);
            }
        });
    }
}
