// A replacement of the ink runtime (Ink.Runtime) over inkjs: Story, Choice, VariablesState and StoryState with only
// the members the game's scripts call; each hands the work on to an inkjs story run by Jint (see InkJs.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using Jint;
using Jint.Native;

namespace Ink.Runtime {
	public class Choice {
		public string text { get; internal set; }
		public int index { get; internal set; }
	}

	public class Story {
		internal readonly JsValue js;
		// What the game asks often, read from inkjs once after each change of the story's state.
		bool? canContinueCache;
		List<string> tagsCache, globalTagsCache;
		List<Choice> choicesCache;
		bool globalTagsRead;

		// Compiled ink JSON, or ink source (compiled first with inkjs's compiler).
		public Story(string jsonOrSource) {
			if (jsonOrSource == null) throw new ArgumentNullException(nameof(jsonOrSource));
			var text = jsonOrSource.TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
			lock (InkJs.Gate) js = InkJs.Call("json", text.StartsWith('{') ? text : InkJs.Compile(text));
			variablesState = new VariablesState(this);
			state = new StoryState(this);
		}

		public VariablesState variablesState { get; }
		public StoryState state { get; }

		public bool canContinue {
			get {
				if (canContinueCache is bool b) return b;
				lock (InkJs.Gate) return (bool)(canContinueCache = InkJs.Call("canContinue", js).AsBoolean());
			}
		}

		public string Continue() {
			lock (InkJs.Gate) {
				Changed();
				var line = InkJs.Call("cont", js);
				return line.IsString() ? line.AsString() : string.Empty;
			}
		}

		public List<string> currentTags {
			get {
				if (tagsCache != null) return tagsCache;
				lock (InkJs.Gate) return tagsCache = Strings(InkJs.Call("tags", js)) ?? new List<string>();
			}
		}

		// null when the story has no global tags.
		public List<string> globalTags {
			get {
				if (globalTagsRead) return globalTagsCache;
				lock (InkJs.Gate) globalTagsCache = Strings(InkJs.Call("globalTags", js));
				globalTagsRead = true;
				return globalTagsCache;
			}
		}

		public List<Choice> currentChoices {
			get {
				if (choicesCache != null) return choicesCache;
				lock (InkJs.Gate) {
					var list = new List<Choice>();
					foreach (var c in InkJs.Call("choices", js).AsArray()) {
						var pair = c.AsArray();
						list.Add(new Choice { text = pair[0].AsString(), index = (int)pair[1].AsNumber() });
					}
					return choicesCache = list;
				}
			}
		}

		public void ChooseChoiceIndex(int choiceIdx) => Do("choose", choiceIdx);
		public void ChoosePathString(string path) => Do("path", path);
		public void ResetState() => Do("reset");

		// C# functions that the story calls as EXTERNAL functions; the result goes back to the story as an ink value.
		public void BindExternalFunction(string funcName, Func<object> func) => Bind(funcName, 0, _ => func());
		public void BindExternalFunction<T>(string funcName, Func<T, object> func) => Bind(funcName, 1, args => func(Arg<T>(args[0])));

		void Bind(string funcName, int arity, Func<JsValue[], object> func) {
			if (func == null) throw new ArgumentNullException(nameof(func));
			lock (InkJs.Gate) {
				var clr = new Jint.Runtime.Interop.ClrFunction(InkJs.Engine, funcName, (_, a) => {
					var args = a[0].AsArray().ToArray();
					if (args.Length != arity)
						throw new InvalidOperationException($"External function '{funcName}' expected {arity} argument(s), got {args.Length}");
					return InkJs.ToJs(func(args));
				});
				InkJs.Call("bind", js, funcName, clr);
			}
		}

		static T Arg<T>(JsValue value) {
			var o = value.ToObject();
			return o is T t ? t : (T)Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture);
		}

		internal void Do(string helper, params JsValue[] args) {
			lock (InkJs.Gate) {
				Changed();
				var all = new JsValue[args.Length + 1];
				all[0] = js;
				args.CopyTo(all, 1);
				InkJs.Call(helper, all);
			}
		}

		void Changed() { canContinueCache = null; tagsCache = null; choicesCache = null; }

		static List<string> Strings(JsValue array) {
			if (array.IsNull() || array.IsUndefined()) return null;
			var list = new List<string>();
			foreach (var s in array.AsArray()) list.Add(s.AsString());
			return list;
		}
	}

	public class VariablesState {
		readonly Story story;
		internal VariablesState(Story story) { this.story = story; }

		// Reads null for a variable the story doesn't declare; writing null, or an undeclared variable, throws.
		public object this[string variableName] {
			get { lock (InkJs.Gate) return InkJs.FromJs(InkJs.Call("getVar", story.js, variableName)); }
			set {
				if (value == null) throw new ArgumentNullException(nameof(value), "Cannot pass null to VariableState");
				lock (InkJs.Gate) InkJs.Call("setVar", story.js, variableName, InkJs.ToJs(value));
			}
		}
	}

	public class StoryState {
		readonly Story story;
		internal StoryState(Story story) { this.story = story; }

		public string ToJson() { lock (InkJs.Gate) return InkJs.Call("save", story.js).AsString(); }
		public void LoadJson(string json) => story.Do("load", json);
	}
}
