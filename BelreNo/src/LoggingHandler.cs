/*
 * HTTP pipeline handler that prints each request and response, including body text, to the console
 * through MessageHelper. Every printed string passes through Redact first, and the call itself
 * reaches the inner handler unchanged.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public class LoggingHandler : DelegatingHandler
    {
        public LoggingHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            MessageHelper.Console("REQUEST:");
            MessageHelper.Console($"{Redact(request.ToString())}");

			if (request.Content != null)
			{
                MessageHelper.Console($"{Redact(await request.Content.ReadAsStringAsync())}");
			}

            MessageHelper.Console("\n");

            // The request is printed before it is sent; the response is printed only after the
            // inner handler returns it.
            var response = await base.SendAsync(request, cancellationToken);

			MessageHelper.Console("RESPONSE:");
			MessageHelper.Console($"{Redact(response.ToString())}");

			if (response.Content != null)
			{
				MessageHelper.Console($"{Redact(await response.Content.ReadAsStringAsync())}");
			}

			MessageHelper.Console("\n");

            return response;
        }

        private static string Redact(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            // Keeps the key and its separator and replaces the value with ***, ignoring case; the
            // value ends at &, a quote, whitespace, a comma or }. For example, secretkey=abc&x=1
            // becomes secretkey=***&x=1, and Authorization: Bearer xyz becomes Authorization:
            // Bearer ***.
            return Regex.Replace(text, @"((?:secretkey|Authorization)""?\s*[=:]\s*""?(?:Bearer\s+)?)[^&""\s,}]+", "$1***", RegexOptions.IgnoreCase);
        }
    }
}
