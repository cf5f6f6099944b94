/*
 * Builds bill numbers from a text rule stored in the database config. Each bracketed token in the
 * rule is found by a regex and replaced with one of these: a date part, a count of time since a
 * fixed baseline (in decimal or base 36), a customer or machine id, or a sequential or shuffled
 * number. BillCodeGenerator loads the config list once under a lock and creates SeqGenerator's
 * shared dictionary before any number is drawn. For each config code, SeqGenerator keeps a queue
 * of pre-made numbers plus a GenLog describing that batch. When a new batch is made, its GenLog is
 * written as XML to a file for that code, so the batch index carries across restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlneDor.Framework.Model;
using System.IO;
using System.Linq.Expressions;

namespace AlneDor.BillCodeService
{
    /// <summary>
    /// Per-code cache entry pairing the pending numbers of the current batch with the GenLog that
    /// describes the batch.
    /// </summary>
    internal class BillCodeCacheEntity
    {
        public Queue<long> Queue { get; set; }
        public GenLog Record {get;set;}
    }

    /// <summary>
    /// Batch description written to and read from the per-code XML file; IsRnd is stored as 1 for
    /// RND tokens and 2 for SEQ tokens.
    /// </summary>
    [Serializable]
    public class GenLog
    {
        /// <summary>
        /// 2:按顺序生成、1：随机生成
        /// </summary>
        public int IsRnd { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// 0：按天 1：按小时 2：按分钟
        /// </summary>
        public Req Req { get; set; }
        /// <summary>
        /// Calendar field (day of month, hour or minute, chosen by Req) taken when the batch was
        /// made; a different current value makes SeqGenerator build a new batch.
        /// </summary>
        public int TimeSpan { get; set; }
        /// <summary>
        /// Index of the last batch made; the next batch starts after times * Count, e.g. times 4
        /// with Count 100 starts at 401.
        /// </summary>
        public int times { get; set; }
        public DateTime LastTime { get; set; }
    }

   
    internal class CodeXmlSerializer
    {
        /// <summary>
        /// Overwrites the file with indented UTF-8 XML without a byte-order mark; any exception is
        /// swallowed, so a failed write does not stop number generation.
        /// </summary>
        public void Serialize<T>(T obj, string file)
        {
            try
            {
                var ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
                using (var fs = File.Create(file))
                {
                    var tw = new System.Xml.XmlTextWriter(fs, new UTF8Encoding(false))
                    {
                        Formatting = System.Xml.Formatting.Indented
                    };

                    ser.Serialize(tw, obj);
                    tw.Flush();
                    tw.Close();
                }
            }
            catch (Exception)
            {
                // 异常，暂时忽略
            }



        }

        /// <summary>
        /// Returns null when the file is missing, cannot be parsed or holds another type;
        /// SeqGenerator then falls back to a new GenLog. DTD processing is prohibited and no
        /// resolver is set.
        /// </summary>
        public T Deserialize<T>(string file) where T : class
        {
            if (!File.Exists(file)) return null;
            try
            {
                using (var fs = File.OpenRead(file))
                {
                    var ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    var settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
                    using (var reader = System.Xml.XmlReader.Create(fs, settings))
                    {
                        var result = ser.Deserialize(reader);
                        return (result as T);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }


        }
    }

	/// <summary>
	/// 所有可用作自动编码的条目
	/// </summary>
	public class ItemGenerator
	{
		/// <summary>
		/// Year is written without padding, while the other date parts use two-digit custom
		/// formats; MS gives milliseconds as three digits.
		/// </summary>
		public string YYYY(DateTime d)
		{
			return d.Year.ToString();
		}

		public string YY(DateTime d)
		{
			return d.ToString("yy");
		}

		public string MM(DateTime d)
		{
			return d.ToString("MM");
		}

		public string DD(DateTime d)
		{
			return d.ToString("dd");
		}
		public string HH(DateTime d)
		{
			return d.ToString("HH");
		}
		public string mm(DateTime d)
		{
			return d.ToString("mm");
		}
		public string ss(DateTime d)
		{
			return d.ToString("ss");
		}
		public string MS(DateTime d)
		{
			return d.ToString("fff");
		}

		#region 相对时间以我们自己的计算方法为基准
		/// <summary>
		/// 以自定义的计算方式返回已过的天数
		/// </summary>
		public string D5(DateTime d)
		{
			var ts = GetTimeSpan(d);
			// Whole days since the baseline, zero-padded to 5 digits, e.g. 5000 days gives
			// "05000".
			return BillCodeFormatter.Format(ts.Days.ToString(), 5);
		}

		///<summary>
		/// 以自定义的计算方式返回已过的小时数
		/// </summary>
		public string D6(DateTime d)
		{
			var ts = GetTimeSpan(d);
			// Hours here is the total hours of the span (days * 24 + hours), not the hour
			// component; Format keeps the first six characters if it grows longer.
			return BillCodeFormatter.Format(ts.Hours.ToString(), 6);
		}

		/// <summary>
		/// 以自定义的计算方式返回已过的分钟数
		/// </summary>
		public string D8(DateTime d)
		{
			var ts = GetTimeSpan(d);
			return BillCodeFormatter.Format(ts.Minutes.ToString(), 8);
		}


		/// <summary>
		///以自定义的计算方式返回已过的秒数
		/// </summary>
		public string D10(DateTime d)
		{
			var ts = GetTimeSpan(d);
			return BillCodeFormatter.Format(ts.Seconds.ToString(), 10);
		}

		public string N3(DateTime d)
		{
			var ts = GetTimeSpan(d);
			// Days in base 36: 5000 days is 3*1296 + 30*36 + 32, giving "3uw"; N4 pads the same
			// value to "03uw".
			return BillCodeFormatter.Format(BillCodeFormatter.ConvertTo36(ts.Days), 3);
		}
		public string N4(DateTime d)
		{
			var ts = GetTimeSpan(d);
			return BillCodeFormatter.Format(BillCodeFormatter.ConvertTo36(ts.Days), 4);
		}
		/// <summary>
		/// 以自定义的计算方式返回已过的分钟数(36进制)
		/// </summary>
		public string N5(DateTime d)
		{
			var ts = GetTimeSpan(d);
			// Total minutes since the baseline, in base 36, fitted to 5 characters.
			return BillCodeFormatter.Format(BillCodeFormatter.ConvertTo36(ts.Minutes), 5);
		}

		/// <summary>
		/// 以自定义的计算方式返回已过的秒数(36进制)
		/// </summary>
		public string N7(DateTime d)
		{
			var ts = GetTimeSpan(d);
			// Total seconds since the baseline, in base 36, fitted to 7 characters.
			return BillCodeFormatter.Format(BillCodeFormatter.ConvertTo36(ts.Seconds), 7);
		}

		/// <summary>
		/// 自定义客户号
		/// </summary>
		public string CUST(DateTime d, string cust, string machineId)
		{
			// The date and machine id are ignored; a null or blank customer gives an empty string,
			// otherwise it is trimmed.
			if (string.IsNullOrWhiteSpace(cust)) return "";
			return cust.Trim();
		}

		public string MID(DateTime d, string cust, string machineId)
		{
			if (string.IsNullOrWhiteSpace(machineId)) return "";
			return machineId.Trim();
		}

		/// <summary>
		/// 乱序号（一段时间内不重复，不连续）
		/// </summary>
		/// <param name="length">len:1-99</param>
		public string RND(DateTime d, BillNoEntity config, int length)
		{
            // Mode 1 makes SeqGenerator shuffle each batch before queuing it.
            return SeqGenerator.Generate(d, config, length, 1);
		}

		/// <summary>
		/// 连续序号》（一段时间内不重复）
		/// </summary>
		/// <param name="length">len:1-99</param>
		public string SEQ(DateTime d, BillNoEntity config, int length)
		{
            // Mode 2 queues each batch in ascending order.
            return SeqGenerator.Generate(d, config, length, 2);
		}

		#endregion

		#region  自定义计算方法
		DateTime GetBaseLine()
		{
			return new DateTime(2010, 1, 1);
		}

		TimeSpanValue GetTimeSpan(DateTime d)
		{
			var baseline = GetBaseLine();
			return GetTimeSpan(baseline, d);
		}

		/// <summary>
		/// Duration makes the span absolute, so the order of d1 and d2 does not matter. Each field
		/// is a running total built from the days: 1 day 2h 3m 4s gives Hours 26, Minutes 1563 and
		/// Seconds 93784.
		/// </summary>
		public TimeSpanValue GetTimeSpan(DateTime d1, DateTime d2)
		{
			TimeSpan t1 = new TimeSpan(d1.Ticks);
			TimeSpan t2 = new TimeSpan(d2.Ticks);
			var ts = t2.Subtract(t1).Duration();

			var days = ts.Days;
			var hours = ts.Hours;
			var minutes = ts.Minutes;
			var seconds = ts.Seconds;

			return new TimeSpanValue()
			{
                Days = days,
                Hours = days * 24 + hours,//对于从2010年近来的数据，不可能为负数
                Minutes = ((days * 24) + hours) * 60 + minutes,
                Seconds = (((days * 24) + hours) * 60 + minutes) * 60 + seconds
			};
		}
		#endregion
	}

	/// <summary>
	/// Each property holds the whole span expressed in its unit, not the component left over after
	/// the larger units.
	/// </summary>
	public class TimeSpanValue
	{
		public long Days
		{
			get;
			set;
		}

		public long Hours
		{
			get;
			set;
		}

		public long Minutes
		{
			get;
			set;
		}

		public long Seconds
		{
			get;
			set;
		}
	}

	internal class BillCodeFormatter
	{
		/// <summary>
		/// 格式化为字符串
		/// </summary>
		public static string Format(string str, int length)
		{
			// A shorter string is left-padded with zeros and a longer one is cut to its first
			// length characters: "7" with length 3 gives "007", and "12345" with length 3 gives
			// "123". An empty string becomes all zeros.
			var pad = length - str.Length;

			if (pad == 0) return str;

			if (pad > 0)
			{
				return str.PadLeft(length, '0');
			}
			return str.Substring(0, length);
		}

		/// <summary>
		/// 转换为36进制的字符串
		/// </summary>
		public static string ConvertTo36(long v)
		{
			return Convert(v, 36);
		}

		/// <summary>
		/// Repeated division collects digits least significant first, then reverses them; digits of
		/// 10 and above map to lowercase letters, so 71 gives 'z' then '1', i.e. "1z". A value of 0
		/// or less yields an empty string, which Format then pads to zeros.
		/// </summary>
		static string Convert(long v, int hex)
		{
			if (hex < 2 || hex > 36)
			{
				throw new ArgumentException();
			}
			List<char> list = new List<char>(36);
			while (v > 0L)
			{
				long num = v % (long)hex;
				var baseChar = 48;//ascii 字符 0的值

				if (num >= 10)
				{
					baseChar = 87;//ascii字符 a的值减10
				}

				list.Add((char)(num + baseChar));
				v /= (long)hex;
			}
			list.Reverse();
			return new string(list.ToArray());
		}
	}

	internal class BillCodeGenerator
	{
        /// <summary>
        /// Shared config list; it is null until init loads it and is cleared again by Reresh.
        /// </summary>
        private static IList<BillNoEntity> _billNoConfig;//单号生成配置记录
		private static object _sync = new object();
		private static bool _isInit = false;
		/// <summary>
		/// Config codes match case-insensitively; "0" is returned when no config matches or its
		/// rule is blank. One DateTime.Now is used for every token, so all parts of a number
		/// describe the same instant.
		/// </summary>
		public static string GenerateNo(string code, string cust, string machineId)
		{
			init();
			var config = _billNoConfig.Where(m => m.BillNoCode.ToLower() == code.ToLower()).FirstOrDefault(); 
			if (config == null || string.IsNullOrWhiteSpace(config.Rule)) return "0";
			DateTime time = DateTime.Now;

			return DoGenerate(config, time, cust, machineId);
		}

        //根据配置信息（config）生成单号
		private static string DoGenerate(BillNoEntity config, DateTime time, string cust, string machineId)
		{
			// Tokens are replaced in order of appearance, e.g. "A[MM][SEQ3]" in month 07 with next
			// number 12 becomes "A07012". Replace swaps every occurrence, so a repeated token gets
			// the first value in all its places.
			string rule = config.Rule;
			var syms = StringParser.GetSymbol(rule);
			var item = new ItemGenerator();
			for (int i = 0; i < syms.Count; i++)
			{
				var str = CreateNo(item, syms[i], config, time, cust, machineId);
				rule = rule.Replace(syms[i], str);
			}
			return rule;
		}
        //根据符号（symbol）和配置信息（config）获取单号
		private static string CreateNo(ItemGenerator item, string symbol, BillNoEntity config, DateTime time, string cust, string machineId)
		{
			// Matching is exact and case-sensitive, so "[MM]" is the month and "[mm]" is the
			// minute; an unknown token is replaced with an empty string.
			switch (symbol)
			{
				case "[YYYY]": return item.YYYY(time);
				case "[YY]": return item.YY(time);
				case "[MM]": return item.MM(time);
				case "[DD]": return item.DD(time);
				case "[HH]": return item.HH(time);
				case "[mm]": return item.mm(time);
				case "[ss]": return item.ss(time);
				case "[MS]": return item.MS(time);
				case "[D5]": return item.D5(time);
				case "[D6]": return item.D6(time);
				case "[D8]": return item.D8(time);
				case "[D10]": return item.D10(time);
				case "[N3]": return item.N3(time);
				case "[N4]": return item.N4(time);
				case "[N5]": return item.N5(time);
				case "[N7]": return item.N7(time);
				case "[CUST]": return item.CUST(time, cust, machineId);
				case "[MID]": return item.MID(time, cust, machineId);
				default:
					int length = 0;


					// "[SEQ12]" becomes "12]" and then "12"; "[SEQ]" or a non-numeric length fails
					// TryParse and falls to the empty result.
					if (symbol.StartsWith("[SEQ"))
					{
						var str = symbol.Substring(4);
						str = str.Remove(str.Length - 1);

						if (int.TryParse(str, out length)) return item.SEQ(time, config, length);
					}
					if (symbol.StartsWith("[RND"))
					{
						var str = symbol.Substring(4);
						str = str.Remove(str.Length - 1);
						if (int.TryParse(str, out length)) return item.RND(time, config, length);
					}

					return "";
			}
		}
        //清空编号对象集合
		public static void Reresh()
		{
			lock (_sync)
			{
				_billNoConfig = null;
				_isInit = false;
			}
		}
        //初始化编号对象集合
		private static void init()
		{
			lock (_sync)
			{
				if (_isInit) return;
			}

			lock (_sync)
			{
				if (_billNoConfig == null)
				{
					DBService _codeDB = new DBService(Settings.DbKey);
                    _billNoConfig = _codeDB.GetList<BillNoEntity>(m => m.LastNum >= 0);
				}
				SeqGenerator.Init();
				_isInit = true;
			}
		}
	}

	internal class StringParser
	{
		public static List<string> GetSymbol(string text)
		{
			// A token is "[" followed by one or more characters other than "]" and then "]", so
			// "[]" is not a token. Matches are returned in order, duplicates included.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\[(?<id1>[^\]]+)]", System.Text.RegularExpressions.RegexOptions.Singleline);

			var matchs = regex.Matches(text);
			List<string> list = new List<string>();
			for (int i = 0; i < matchs.Count; i++)
			{
				list.Add(matchs[i].Value);
			}
			return list;
		}
	}

	/// <summary>
	/// 日期续顺生成器
	/// </summary>
	internal static class SeqGenerator
	{
        /// <summary>
        /// Keyed by the config's stored BillNoCode; it is created by Init, which
        /// BillCodeGenerator.init runs before the first Generate, and it is only touched under
        /// _sync.
        /// </summary>
        private static Dictionary<string, BillCodeCacheEntity> _dict;//续顺单号生成缓存记录
 		
		private static object _sync = new object();

		public static string Generate(DateTime d, BillNoEntity config, int length, int isRnd)
		{
            BillCodeCacheEntity cache = new BillCodeCacheEntity();
            GenLog log = new GenLog();

			lock (_sync)
			{
				if (_dict.ContainsKey(config.BillNoCode))
				{
					cache = _dict[config.BillNoCode];
					log = cache.Record;
				}
				// With no cached queue, the log is read from the file, so the batch index
				// continues after a restart; a fresh cache object has a null queue, which Invalid
				// treats as needing a batch.
				if (cache == null || log == null || cache.Queue == null)
				{
					log = GetRecord(config.BillNoCode);
				}
				if (log == null)
				{
					log = new GenLog();
				}
				if (Invalid(d, cache.Queue, log, config))
				{
					GenerateNo(config, cache, d, log, isRnd,length);
				}

				// Dequeue happens under the lock that checked and refilled the queue, as concurrent callers
				// share it; an empty queue returns "0".
				try
				{
					var v = cache.Queue.Dequeue().ToString();

					// A number longer than the digit count keeps its last digits (10 batches of 10
					// reach 100 for [SEQ2], given as 00), so numbers repeat only after the whole
					// digit range.
					return BillCodeFormatter.Format(v.Substring(Math.Max(0, v.Length - length)), length);
				}
				catch
				{
					return "0";
				}
			}

		}

        private static void GenerateNo(BillNoEntity config,BillCodeCacheEntity cache, DateTime date, GenLog record, int isRnd,int length)
		{
			// Batch size depends on digit count: 10 for up to 2 digits, 100 for 3 or 4, and 1000
			// above that.
			var num = 0; int times;
			int start = 0;

			times = 1;
            Queue<long> queue = cache.Queue;
            if (queue == null)
            {
                queue = new Queue<long>();
            }

			int count;
			if (length > 4) count = 1000;
			else if (length >= 3) count = 100;
			else count = 10;
			
			// With no previous record, the first batch is 1..count with times 1. Otherwise the
			// index wraps to 0 after 10 batches for up to 4 digits, or after 10^length / 1000
			// batches above (1000 for 6 digits). A new period does not reset the index, so numbers
			// continue rather than restart at 1.
			if (record != null && !record.LastTime.Equals(DateTime.MinValue))
			{

				if (length > 4)
				{
				var d=Math.Pow(10, length);
                var fcount = Math.Floor(d / 1000);
				
				if(record.times>= fcount)
				{
					record.times=0;
				}}
				else
				{
                    if (record.times >= 10) record.times = 0;
				}

				start = record.times * count;
				times = record.times + 1;
			}

			num = start + count;

			queue.Clear();

			long[] numArray = new long[count];

			for (int i = 0; i < count; i++)
			{
				numArray[i] = start + 1 + i;
			}

			// Each position is swapped with a randomly chosen position in the batch.
			if (isRnd == 1)
			{
				var rd = new Random();
				for (int i = 0; i < numArray.Length; i++)
				{
					var temp = numArray[i];
					int tmp = rd.Next(0, numArray.Length);
					numArray[i] = numArray[tmp];
					numArray[tmp] = temp;
				}
			}

			for (int i = 0; i < numArray.Length; i++)
			{
				queue.Enqueue(numArray[i]);
			}

			// A new GenLog replaces the passed one; it is stored in the cache and the file while
			// the caller still holds the lock.
			int ts = GetTimeSpan(date, (Req)config.Rreq);
			record = new GenLog()
			{
				Count = count,
				IsRnd = isRnd,
				times = times,
				LastTime = date,
				Req = (Req)config.Rreq,
				TimeSpan = ts
			};

			cache.Queue = queue;
			cache.Record = record;
            if (_dict.ContainsKey(config.BillNoCode)) _dict[config.BillNoCode] = cache;
			else _dict.Add(config.BillNoCode, cache);
			SaveRecord(config.BillNoCode, record);
		}

		/// <summary>
		/// True when the queue is null or empty, the record is null, Rreq or IsRnd differ from the
		/// stored record, or the current period field differs. In random mode it is also true when
		/// 20% or less is left, e.g. 20 of 100.
		/// </summary>
		private static bool Invalid(DateTime d, Queue<long> queue, GenLog record, BillNoEntity config)
		{
            if (queue == null || queue.Count() == 0) return true;

			if (record == null)
			{
				record = null;
				return true;
			}

			if (config.Rreq != (int)record.Req || config.IsRnd != record.IsRnd)
			{
				record = null;
				return true;
			}
			if (config.IsRnd == 1)//如果是随机生成
			{
                var rem = (double)queue.Count() / (double)record.Count;
                if (record.Count > 0 && rem <= 0.2)
				{
					return true;
				}
			}
			var ts = GetTimeSpan(d, record.Req);
			if (ts != record.TimeSpan) return true;
			return false;
		}

		/// <summary>
		/// Returns the calendar field itself, not an elapsed count; any other Req value gives 0.
		/// </summary>
		private static int GetTimeSpan(DateTime d, Req req)
		{
			switch (req)
			{
				case Req.Day: return d.Day;
				case Req.Hour: return d.Hour;
				case Req.Minute: return d.Minute;
			}

			return 0;
		}

		/// <summary>
		/// Reads "&lt;code&gt;.log" under the base path, creating the folder first if needed.
		/// </summary>
		private static GenLog GetRecord(string code)
		{
			var path = GetBasePath();

			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			var file = Path.Combine(path, code + ".log");

			return new CodeXmlSerializer().Deserialize<GenLog>(file);
		}

		private static void SaveRecord(string code, GenLog record)
		{
			var path = GetBasePath();

			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			var file = Path.Combine(path, code + ".log");

			new CodeXmlSerializer().Serialize(record, file);
		}

		private static string GetBasePath()
		{
			// Appends "log\" to the fixed root, so files land in c:\log\log\.
			return Settings.RootDirectory + @"log\";
		}

		public static void Init()
		{
            if (_dict == null) _dict = new Dictionary<string, BillCodeCacheEntity>(); 
		}

	}

    /// <summary>
    /// DbKey comes from the framework's AppSettings; the root directory is fixed.
    /// </summary>
    public static class Settings
    {
        public static string DbKey { get { return AlneDor.Framework.Services.AppSettings.ConfigDB_Key; } }


        public static string RootDirectory { get { return @"c:\log\"; } }
    }
}
