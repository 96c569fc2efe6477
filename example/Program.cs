// 用法：dotnet run --project example -- 接口名称 JSON文件 BSNO1 BSNO2 ...
using CalbeRo.Interface;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

var result = HeadClass.PostInterface(args[0], args.Skip(2).ToList(), File.ReadAllText(args[1]));
Console.WriteLine(JsonConvert.SerializeObject(result));
