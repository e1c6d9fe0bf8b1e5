/*
 * Sends a chat-completion style request to a fixed HTTPS endpoint and returns the text of the
 * first reply choice. LLMClient owns one HttpClient for its whole lifetime and releases it in
 * Dispose. LLMRequest, Message, LLMResponse and Choice are plain data holders mapped to snake_case
 * JSON names by Newtonsoft attributes. GetResponseAsync serializes the request, posts it, checks
 * the status, and deserializes the body into LLMResponse, wrapping any failure in one outer
 * exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace VallaVo
{
	internal class LLMClient : IDisposable
	{
		private readonly HttpClient httpClient;

		private readonly string apiUrl = "https://server.siriushook.eu/v2/chat/completions";

		internal LLMClient()
		{
			// SecurityProtocol is process-wide, so building a client replaces the allowed
			// protocols with TLS 1.2 alone for every ServicePointManager-based connection in the
			// process.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			this.httpClient = new HttpClient();
		}

		internal async Task<string> GetResponseAsync(LLMRequest request)
		{
			string item;
			try
			{
				// Unset nullable fields such as Temperature, MaxTokens and TopP are left out of
				// the JSON instead of being sent as null.
				string json = JsonConvert.SerializeObject(request, new JsonSerializerSettings()
				{
					NullValueHandling = NullValueHandling.Ignore,
					Formatting = Formatting.Indented
				});
				StringContent stringContent = new StringContent(json, Encoding.UTF8, cz.bhv(""));
				HttpResponseMessage httpResponseMessage = await this.httpClient.PostAsync(this.apiUrl, stringContent);
				string responseBody = await httpResponseMessage.Content.ReadAsStringAsync();
				// The body is read before the status check so the error can carry both the numeric
				// status code and the server's response text.
				if (!httpResponseMessage.IsSuccessStatusCode)
				{
					throw new Exception(string.Format(cz.bhv(""), (int)httpResponseMessage.StatusCode, responseBody));
				}
				LLMResponse response = JsonConvert.DeserializeObject<LLMResponse>(responseBody);
				// Only the first choice is used; a null response or an empty or missing choices
				// list is treated as an error.
				if (response != null && response.Choices != null && response.Choices.Count > 0)
				{
					item = response.Choices[0].Message.Content;
				}
				else
				{
					throw new Exception(cz.bhv(""));
				}
			}
			catch (Exception exception)
			{
				// Every exception, including those thrown just above, is rewrapped here, so
				// callers always get a plain Exception with the original as InnerException.
				throw new Exception(cz.bhv("") + exception.Message, exception);
			}
			return item;
		}

		/// <summary>
		/// Releases the owned HttpClient; the client cannot send requests after this.
		/// </summary>
		public void Dispose()
		{
			HttpClient client = this.httpClient;
			if (client == null)
			{
				return;
			}
			client.Dispose();
		}
	}

	/// <summary>
	/// Request body; the properties are internal, and their JsonProperty attributes are what make
	/// Newtonsoft include them.
	/// </summary>
	internal class LLMRequest
	{
		private int modelId;

		private int instructionType;

		private int userSkillLevel;

		private int verdictType;

		private string filePath;

		private string extension;

		private List<Message> messages;

		/// <summary>
		/// Nullable so that leaving it unset drops the field from the request.
		/// </summary>
		private double? temperature;

		private int? maxTokens;

		private double? topP;

		/// <summary>
		/// A plain bool, so it is always serialized, as false unless set, even though nulls are
		/// ignored.
		/// </summary>
		private bool stream;

		[JsonProperty("model_id")]
		internal int ModelId
		{
			get
			{
				return this.modelId;
			}
			set
			{
				this.modelId = value;
			}
		}

		[JsonProperty("instruction_type")]
		internal int InstructionType
		{
			get
			{
				return this.instructionType;
			}
			set
			{
				this.instructionType = value;
			}
		}

		[JsonProperty("user_skill_level")]
		internal int UserSkillLevel
		{
			get
			{
				return this.userSkillLevel;
			}
			set
			{
				this.userSkillLevel = value;
			}
		}

		[JsonProperty("verdict_type")]
		internal int VerdictType
		{
			get
			{
				return this.verdictType;
			}
			set
			{
				this.verdictType = value;
			}
		}

		[JsonProperty("file_path")]
		internal string FilePath
		{
			get
			{
				return this.filePath;
			}
			set
			{
				this.filePath = value;
			}
		}

		[JsonProperty("extension")]
		internal string Extension
		{
			get
			{
				return this.extension;
			}
			set
			{
				this.extension = value;
			}
		}

		[JsonProperty("messages")]
		internal List<Message> Messages
		{
			get
			{
				return this.messages;
			}
			set
			{
				this.messages = value;
			}
		}

		[JsonProperty("temperature")]
		internal double? Temperature
		{
			get
			{
				return this.temperature;
			}
			set
			{
				this.temperature = value;
			}
		}

		[JsonProperty("max_tokens")]
		internal int? MaxTokens
		{
			get
			{
				return this.maxTokens;
			}
			set
			{
				this.maxTokens = value;
			}
		}

		[JsonProperty("top_p")]
		internal double? TopP
		{
			get
			{
				return this.topP;
			}
			set
			{
				this.topP = value;
			}
		}

		[JsonProperty("stream")]
		internal bool Stream
		{
			get
			{
				return this.stream;
			}
			set
			{
				this.stream = value;
			}
		}
	}

	/// <summary>
	/// Used both for outgoing messages and for the reply carried inside a Choice.
	/// </summary>
	internal class Message
	{
		private string role;

		private string content;

		[JsonProperty("role")]
		internal string Role
		{
			get
			{
				return this.role;
			}
			set
			{
				this.role = value;
			}
		}

		[JsonProperty("content")]
		internal string Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}
	}

	internal class LLMResponse
	{
		private List<Choice> choices;

		[JsonProperty("choices")]
		internal List<Choice> Choices
		{
			get
			{
				return this.choices;
			}
			set
			{
				this.choices = value;
			}
		}
	}

	internal class Choice
	{
		private Message message;

		[JsonProperty("message")]
		internal Message Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}
	}
}
