/*
 * Logs outgoing HTTP requests and their responses as readable text, around the inner handler of
 * the HttpClient pipeline. SendAsync logs the request, forwards it through base.SendAsync, then
 * logs the response. Both logging steps are skipped when the Information level is off, so bodies
 * are not read for nothing. Each message holds a request or status line, headers with credentials
 * masked, and a body that is logged as text, walked part by part for multipart content, or
 * replaced by a binary marker.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Renlerio.Core.Http
{
    public class LoggingMessageHandler : DelegatingHandler
    {
        private readonly ILogger<LoggingMessageHandler> _logger;

        private const int MaxBodyLength = 4000;
        /// <summary>
        /// A fixed label written into the log lines, whatever HTTP version the message actually
        /// uses.
        /// </summary>
        private const string HttpVersion = "HTTP/1.1";

        private static readonly string[] SensitiveHeaders = { "Authorization", "Proxy-Authorization" };

        /// <summary>
        /// Applied to the request URI before it is written to the log, so callers can rewrite or
        /// shorten what gets logged; the default returns the URI unchanged.
        /// </summary>
        public Func<Uri, Uri> UrlTransform { get; set; } = uri => uri;

        public LoggingMessageHandler(ILogger<LoggingMessageHandler> logger)
        {
            _logger = logger;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
                                     CancellationToken cancellationToken)
        {
            if (_logger.IsEnabled(LogLevel.Information))
            {
                await LogRequestAsync(request);
            }

            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);

            if (_logger.IsEnabled(LogLevel.Information))
            {
                await LogResponseAsync(request, response);
            }

            return response;
        }

        private static async Task AppendBodyAsync(StringBuilder message, HttpContent content)
        {
            if (content != null)
            {
                AppendHeaders(message, content.Headers);

                // For application/json, type is application and subType is json; without a
                // Content-Type, type is null and subType is empty, which leads to the binary
                // marker.
                string[] mediaType = content.Headers.ContentType?.MediaType.ToLowerInvariant().Split('/');

                string type = mediaType?[0];
                string subType = mediaType != null && mediaType.Length > 1 ? mediaType[1] : string.Empty;

                if (type == "text" || subType == "json" || subType.Contains("+xml"))
                {
                    string body = await content.ReadAsStringAsync();

                    if (body.Length > 0)
                    {
                        // A long body keeps its first 4000 characters, followed by an ellipsis.
                        if (body.Length > MaxBodyLength)
                        {
                            body = body.Substring(0, MaxBodyLength) + "...";
                        }

                        message.AppendLine();
                        message.AppendLine(body);
                    }
                }
                else if (type == "multipart" && content is MultipartContent multi)
                {
                    // Each part is logged after a blank line with its own headers, and its own
                    // content type decides how it is shown.
                    foreach (HttpContent multipartContent in multi)
                    {
                        message.AppendLine();
                        await AppendBodyAsync(message, multipartContent);
                    }
                }
                else
                {
                    message.AppendLine();
                    message.AppendLine("**BINARY**");
                }
            }
        }

        private static void AppendHeaders(StringBuilder message, HttpHeaders headers)
        {
            if (headers != null)
            {
                foreach (KeyValuePair<string, IEnumerable<string>> header in headers)
                {
                    // Header names are checked against the sensitive list ignoring case; multiple
                    // values are joined with a comma and a space.
                    string value = Array.Exists(SensitiveHeaders, h => string.Equals(h, header.Key, StringComparison.OrdinalIgnoreCase))
                        ? "***"
                        : string.Join(", ", header.Value);
                    message.AppendLine($"{header.Key}: {value}");
                }
            }
        }

        private async Task LogRequestAsync(HttpRequestMessage request)
        {
            StringBuilder message = new StringBuilder();

            message.AppendLine("REST REQUEST");
            message.AppendLine();
            message.AppendLine($"{request.Method} {UrlTransform(request.RequestUri)} {HttpVersion}");
            AppendHeaders(message, request.Headers);
            await AppendBodyAsync(message, request.Content);

            _logger.LogInformation(message.ToString());
        }

        private async Task LogResponseAsync(HttpRequestMessage request, HttpResponseMessage response)
        {
            StringBuilder message = new StringBuilder();

            message.AppendLine("REST RESPONSE");
            message.AppendLine();
            message.AppendLine($"{request.Method} {UrlTransform(request.RequestUri)}");
            message.AppendLine($"{HttpVersion} {(int)response.StatusCode} {response.ReasonPhrase}");
            AppendHeaders(message, response.Headers);
            await AppendBodyAsync(message, response.Content);

            _logger.LogInformation(message.ToString());
        }
    }
}
