/*
 * WebClient subclass that applies its Timeout, in milliseconds, to every WebRequest it creates.
 */
using System;
using System.Net;

namespace VallaVo
{
	internal class MyWebClient : WebClient
	{
		private int timeout;

		internal int Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}

		internal MyWebClient(int timeout)
		{
			this.Timeout = timeout;
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest webRequest = base.GetWebRequest(address);
			// Applied to each new request, so changing Timeout affects only requests made
			// afterwards.
			if (webRequest != null)
			{
				webRequest.Timeout = this.Timeout;
			}
			return webRequest;
		}
	}
}
