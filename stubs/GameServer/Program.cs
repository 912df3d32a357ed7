// Stands in for the game's own server (not the game's code): TCP on 127.0.0.1, one JSON object a
// line each way. Requests {guid, command, data} get {guid, result}. One profile per player id is
// kept in memory, seeded from profile.json beside the program. It applies no game rules.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class Program
	{
		public const int DefaultPort=7777;

		static readonly ConcurrentDictionary<string,JObject> _profiles=new ConcurrentDictionary<string,JObject>();
		static JObject _seed;

		public static void Main(string[] args)
		{
			int port=args.Length>0?int.Parse(args[0]):int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"),out int p)?p:DefaultPort;
			_seed=JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory,"profile.json")));
			var listener=new TcpListener(IPAddress.Loopback,port);
			listener.Start();
			Console.WriteLine("Stand-in game server on 127.0.0.1:"+port);
			while(true)
			{
				TcpClient client=listener.AcceptTcpClient();
				Task.Run(()=>Serve(client));
			}
		}

		static void Serve(TcpClient client)
		{
			using(client)
			using(var reader=new StreamReader(client.GetStream()))
			using(var writer=new StreamWriter(client.GetStream()){AutoFlush=true,NewLine="\n"})
			{
				string playerId=null;
				try
				{
					string line;
					while((line=reader.ReadLine())!=null)
					{
						if(line.Trim().Length==0)
						{
							continue;
						}
						var request=JObject.Parse(line);
						string command=(string)request["command"];
						var data=request["data"] as JObject??new JObject();
						Console.WriteLine("< "+command);
						var result=Answer(command,data,ref playerId);
						writer.WriteLine(new JObject{{"guid",request["guid"]},{"result",result}}.ToString(Formatting.None));
					}
				}
				catch(IOException)
				{
				}
			}
		}

		static JObject Answer(string command,JObject data,ref string playerId)
		{
			var result=new JObject{{"result",true}};
			switch(command)
			{
				case "login":
					playerId=(string)(data["ids"] as JArray)?.First??"player";
					result["id"]=playerId;
					result["version"]=data["majorVersion"]??1;
					result["serverDateTime"]=Now();
					result["profileData"]=_profiles.GetOrAdd(playerId,id=>(JObject)_seed.DeepClone());
					break;
				case "getServerTime":
					result["serverDateTime"]=Now();
					break;
			}
			return result;
		}

		static string Now()
		{
			return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
		}
	}
}
