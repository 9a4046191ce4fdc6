/*
 * Sends requests through LoggingMessageHandler with a stub inner handler and reads what it writes
 * to a ListLogger. One entry is expected for the request and one for the response. The tests check
 * the request and status lines, header masking, and bodies logged as text, truncated or marked
 * binary.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renlerio.Core.Http;
using Xunit;

namespace Renlerio.Core.Tests.Http
{
    public class LoggingMessageHandlerTests
    {
        /// <summary>
        /// The caller's part: an inner handler that answers every request with the given content.
        /// </summary>
        private class AnswerHandler : HttpMessageHandler
        {
            /// <summary>
            /// Every response from this handler reuses this one content instance.
            /// </summary>
            private readonly HttpContent _content;

            public AnswerHandler(HttpContent content)
            {
                _content = content;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // A 201 status gives the response entry a non-default status line to check.
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.Created) { Content = _content });
            }
        }

        [Fact]
        public async Task LogsRequestAndResponse()
        {
            var logger = new ListLogger<LoggingMessageHandler>();
            var handler = new LoggingMessageHandler(logger) { InnerHandler = new AnswerHandler(new ByteArrayContent(new byte[] { 1, 2, 3 })) };
            var client = new HttpClient(handler);
            var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost/orders?page=2")
            {
                Content = new StringContent(new string('x', 5000), Encoding.UTF8, "application/json")
            };
            // Authorization is expected to appear as *** with its value absent, while X-Trace
            // appears as sent.
            request.Headers.Add("Authorization", "Bearer secret-token");
            request.Headers.Add("X-Trace", "abc");

            // The 5000-character body exceeds the expected limit.
            var response = await client.SendAsync(request);

            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            Assert.Equal(2, logger.Messages.Count);
            var logged = logger.Messages[0];
            Assert.Contains("POST http://localhost/orders?page=2 HTTP/1.1", logged);
            Assert.Contains("Authorization: ***", logged);
            Assert.DoesNotContain("secret-token", logged);
            Assert.Contains("X-Trace: abc", logged);
            // Exactly 4000 characters are kept: 4000 x's followed by "..." are present, and no run
            // of 4001 x's is.
            Assert.Contains(new string('x', 4000) + "...", logged);
            Assert.DoesNotContain(new string('x', 4001), logged);
            Assert.Contains("HTTP/1.1 201 Created", logger.Messages[1]);
            // Byte array content is logged as **BINARY** instead of its bytes.
            Assert.Contains("**BINARY**", logger.Messages[1]);
        }

        [Fact]
        public async Task TextAndMultipartBodiesAreLoggedAsText()
        {
            var logger = new ListLogger<LoggingMessageHandler>();
            // Multipart form data is expected to be logged as text, so its string part shows in
            // the request entry.
            var multipart = new MultipartFormDataContent { { new StringContent("part one"), "first" } };
            // application/atom+xml is expected to be treated as text, so <a/> shows in the
            // response entry.
            var handler = new LoggingMessageHandler(logger) { InnerHandler = new AnswerHandler(new StringContent("<a/>", Encoding.UTF8, "application/atom+xml")) };

            await new HttpClient(handler).PostAsync("http://localhost/upload", multipart);

            Assert.Contains("part one", logger.Messages[0]);
            Assert.Contains("<a/>", logger.Messages[1]);
        }
    }
}
