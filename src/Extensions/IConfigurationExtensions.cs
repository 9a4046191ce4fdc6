/*
 * Derives a configuration section name from an options type by removing "Options" from the type
 * name, so SmtpOptions becomes Smtp. It then either returns that section or binds it onto a new
 * instance; when the section is missing, the instance keeps its defaults.
 */
using Microsoft.Extensions.Configuration;

namespace Renlerio.Core.Extensions
{
    public static class IConfigurationExtensions
    {
        public static IConfigurationSection GetSectionFor<TOptions>(this IConfiguration configuration)
        {
            return configuration.GetSection(configuration.GetSectionNameFor<TOptions>());
        }

        public static TOptions GetFromSection<TOptions>(this IConfiguration configuration) where TOptions : new()
        {
            TOptions options = new TOptions();
            configuration.Bind(configuration.GetSectionNameFor<TOptions>(), options);
            return options;
        }

        public static string GetSectionNameFor<TOptions>(this IConfiguration configuration)
        {
            return typeof(TOptions).Name.Replace("Options", string.Empty);
        }
    }
}
