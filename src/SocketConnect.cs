using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// JSON lines over TCP to the game server at SLOT_SERVER (host:port; this machine by default). The
/// connection and its reads run on a background thread; the events they raise run on the main thread.
/// </summary>
public class SocketConnect
{
	private const string DEFAULT_SERVER = "localhost:7777";

	private readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
	private TcpClient _client;
	private StreamWriter _writer;
	private bool _closed;

	public SocketConnect()
	{
		// Expects host:port. A value without ':' throws in Read, where it is logged.
		string address = Environment.GetEnvironmentVariable("SLOT_SERVER") ?? DEFAULT_SERVER;
		GlobalCoroutine.Instance.StartCoroutine(RaiseEvents());
		new Thread(() => Read(address)) { IsBackground = true }.Start();
	}

	private void Read(string address)
	{
		try
		{
			string[] hostPort = address.Split(':');
			_client = new TcpClient(hostPort[0], int.Parse(hostPort[1]));
			_writer = new StreamWriter(_client.GetStream()) { AutoFlush = true };
			// Queued only after _writer is set; SendData before INIT_SOCKET finds _writer null.
			_events.Enqueue(() => GlobalObserver.Invoke(SlotEvents.INIT_SOCKET));

			var reader = new StreamReader(_client.GetStream());
			string line;
			// ReadLine gives null once the server closes, and the loop ends with no event.
			while ((line = reader.ReadLine()) != null)
			{
				// Each line is one JSON object and raises one LOAD_CONFIG.
				var config = new JSONObject(line);
				_events.Enqueue(() => GlobalObserver.Invoke(SlotEvents.LOAD_CONFIG, config));
			}
		}
		catch (Exception e)
		{
			// CloseConnect sets _closed first, so the exception from closing the socket under
			// ReadLine isn't logged.
			if (!_closed)
				_events.Enqueue(() => Debug.LogError("[SocketConnect] " + e.Message));
		}
	}

	private IEnumerator RaiseEvents()
	{
		while (true)
		{
			Action raise;
			while (_events.TryDequeue(out raise))
				raise();
			yield return null;
		}
	}

	public void SendData(UserData data)
	{
		var message = new UserMessage
		{
			ID = data.ID,
			TIME = data.TIME,
			Local = data.Local,
			UserAgent = data.UserAgent,
			Refer = data.Refer
		};
		_writer.WriteLine(JsonUtility.ToJson(message));
	}

	public void CloseConnect()
	{
		_closed = true;
		_client?.Close();
	}

	[Serializable]
	private class UserMessage
	{
		public string ID;
		public int TIME;
		public string Local;
		public string UserAgent;
		public string Refer;
	}
}
