using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;
using System.IO;


public class ProtocolScript : MonoBehaviour {

	void Start () {

		Debug.Log ("socket start\n");

		// Fetches the socket policy from the same host and port, waiting up to 3000 ms, before
		// connecting.
		bool ret = Security.PrefetchSocketPolicy ("127.0.0.1", 7000, 3000);

		Debug.Log ("policy:" + ret);

		setupSocket ();

	}

	void Update () {

	}

	internal Boolean socketReady = false;
	TcpClient mySocket;
	NetworkStream theStream;
	StreamWriter theWriter;
	StreamReader theReader;
	String Host = "127.0.0.1";
	Int32 Port = 7000;


	public bool isReady() {
		return socketReady;
	}

	public void setupSocket() {
		try {
			mySocket = new TcpClient(Host, Port);
			theStream = mySocket.GetStream();
			theWriter = new StreamWriter(theStream);
			theReader = new StreamReader(theStream);
			// Set only after every stream exists, so a failed connect leaves all operations as
			// no-ops.
			socketReady = true;
		}
		catch (Exception e) {
			Debug.Log("Socket error: " + e);
		}
	}

	public void writeSocket(string theLine) {
		if (!socketReady) {
			return;
		}
		String tmpString = theLine + "\n";
		theWriter.Write(tmpString);
		theWriter.Flush();
	}

	public string readSocket() {
		if (!socketReady) {
			return String.Empty;
		}
		// Returns at once when nothing has arrived; the read can still wait for the rest of a
		// line. It takes one byte at a time, so a later line stays in the socket for
		// DataAvailable to see.
		if (theStream.DataAvailable) {
			MemoryStream line = new MemoryStream();
			for (int b = theStream.ReadByte(); b != '\n' && b != -1; b = theStream.ReadByte()) {
				line.WriteByte((byte)b);
			}
			String result = System.Text.Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
			return result;
		}
		return String.Empty;
	}

	public void closeSocket() {
		if (!socketReady) {
			return;
		}

		theWriter.Close();
		theReader.Close();
		mySocket.Close();
		socketReady = false;
	}

	public ArrayList readJSON() {
		ArrayList response_ary = new ArrayList ();

		// An empty string ends the loop both when nothing is waiting and when an empty line
		// arrives; one unparsable line discards everything read so far.
		while(true){
			string val = readSocket();

			if(val == String.Empty){
				break;
			}

			try{
				JSONObject j = new JSONObject(val);
				response_ary.Add(j);
			}catch(Exception e){
				Debug.Log("exception!:"+e);
				return null;
			}
		}

		if (response_ary.Count == 0) {
			return null;
		}

		return response_ary;
	}


	public JSONObject jsonFromCS () {

		JSONObject j = new JSONObject("{\"method\":\"hogemethod\"}");
		Debug.Log("j:"+j);

		j.SetField("params",new JSONObject("[1,2,\"hoge\"]"));
		Debug.Log("j:"+j);
	
		return j;
	}

}
