/*
 * Parses command-line arguments into CliOptions with the library's default parser. A successful
 * parse returns the parsed options. Any parse error instead yields options with Startup set to
 * Exception and a comma-separated list of error tags. The Task wraps a result that is already
 * computed, since the parse itself runs synchronously.
 */
using CommandLine;

namespace Solvelia.SSLVPN.Core.ComandLine;

public static class CommandLineParserFactory
{
    public static Parser Create() => Parser.Default;

    public static Task<CliOptions> ParseAsync(this Parser parser, string[] args) =>
        Task.FromResult(parser.ParseArguments<CliOptions>(args).MapResult(
            options => options,
            errors => new CliOptions
            {
                Startup = StartupType.Exception,
                ErrorMessage = string.Join(", ", errors.Select(error => error is TokenError tokenError ? $"{error.Tag} '{tokenError.Token}'" : $"{error.Tag}"))
            }));
}
