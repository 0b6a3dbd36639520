// A replacement of the ink runtime (Ink.Runtime) over inkjs: the one Jint engine, with inkjs 2.4.0
// (runtime and compiler, embedded in Stubs.dll from stubs/node_modules), that runs every Story.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Jint;
using Jint.Native;

namespace Ink.Runtime {
	internal static class InkJs {
		// Jint's engine is not thread-safe: every call into it holds this lock (re-entered by external functions).
		internal static readonly object Gate = new object();
		static Engine engine;
		static JsValue api;

		// Started on first use: loading inkjs takes a moment, once per process.
		internal static Engine Engine { get { if (engine == null) Start(); return engine; } }

		// Helpers called with the inkjs story as first argument. F wraps a C# float so that ink keeps it a float
		// (inkjs's Value.Create makes every whole number an int): Create, found from a FloatValue, is patched for it.
		const string Prelude = @"(function (ink) {
	function F(v) { this.v = v; }
	var probe = new ink.Story('{""inkVersion"":21,""root"":[[[""done"",null],null],""done"",{""global decl"":[""ev"",0.5,{""VAR="":""f""},""/ev"",""end"",null]}],""listDefs"":{}}');
	var FloatValue = probe.variablesState.GetVariableWithName('f').constructor, owner = FloatValue;
	while (!Object.prototype.hasOwnProperty.call(owner, 'Create')) owner = Object.getPrototypeOf(owner);
	var create = owner.Create;
	owner.Create = function (v, t) { return v instanceof F ? new FloatValue(v.v) : create.call(this, v, t); };
	return {
		float: function (v) { return new F(v); },
		json: function (json) { return new ink.Story(json); },
		compile: function (source) {
			var c = new ink.Compiler(source), s;
			try { s = c.Compile(); } catch (e) { throw new Error('ink compile failed: ' + (c.errors.length ? c.errors.join('\n') : e.message)); }
			return s.ToJson();
		},
		cont: function (s) { return s.Continue(); },
		canContinue: function (s) { return s.canContinue; },
		tags: function (s) { return s.currentTags; },
		globalTags: function (s) { return s.globalTags; },
		choices: function (s) { return s.currentChoices.map(function (c) { return [c.text, c.index]; }); },
		choose: function (s, i) { s.ChooseChoiceIndex(i); },
		path: function (s, p) { s.ChoosePathString(p); },
		reset: function (s) { s.ResetState(); },
		save: function (s) { return s.state.ToJson(); },
		load: function (s, json) { s.state.LoadJson(json); },
		bind: function (s, name, f) { s.BindExternalFunctionGeneral(name, f, false); },
		getVar: function (s, n) {
			var vs = s.variablesState;
			var v = vs.GlobalVariableExistsWithName(n) ? vs.GetVariableWithName(n) : null;
			return v == null ? null : [v.valueType, v.valueType >= -1 && v.valueType <= 3 && v.valueType != 2 ? v.valueObject : String(v.valueObject)];
		},
		setVar: function (s, n, v) { s.variablesState.$(n, v); }
	};
})(inkjs)";

		// Calls helper `name` with the story and arguments; the caller holds Gate.
		internal static JsValue Call(string name, params JsValue[] args) {
			if (engine == null) Start();
			return api.Get(name).Call(api, args);
		}

		// Compiled JSON of ink source, compiled once per process: inkjs's compiler is slow in Jint (about 10 ms a line).
		static readonly Dictionary<string, string> compiled = new Dictionary<string, string>();

		// The caller holds Gate. The compiler recurses deeply: it runs on a thread with a big stack.
		internal static string Compile(string source) {
			if (compiled.TryGetValue(source, out var json)) return json;
			Exception error = null;
			var thread = new Thread(() => {
				try { json = Call("compile", source).AsString(); } catch (Exception e) { error = e; }
			}, 64 << 20);
			thread.Start();
			thread.Join();
			if (error != null) ExceptionDispatchInfo.Throw(error);
			return compiled[source] = json;
		}

		static void Start() {
			using var stream = typeof(InkJs).Assembly.GetManifestResourceStream("inkjs/ink-full.js")
				?? throw new InvalidOperationException("inkjs/ink-full.js is not embedded in Stubs.dll");
			var engine = new Engine();
			engine.Execute(new StreamReader(stream).ReadToEnd(), "ink-full.js");
			api = engine.Evaluate(Prelude);
			InkJs.engine = engine;
		}

		// A C# value as the ink value it stands for (null: no value); the caller holds Gate.
		internal static JsValue ToJs(object value) => value switch {
			null => JsValue.Null,
			float or double => Call("float", Convert.ToDouble(value)),
			_ => JsValue.FromObject(Engine, value),
		};

		// An ink value read from inkjs as C#: int, float, bool or string (lists and divert targets as text).
		internal static object FromJs(JsValue pair) {
			if (pair.IsNull()) return null;
			var a = pair.AsArray();
			var v = a[1];
			switch ((int)a[0].AsNumber()) {
				case 0: return (int)v.AsNumber();
				case 1: return (float)v.AsNumber();
				case -1: return v.AsBoolean();
				default: return v.AsString();
			}
		}
	}
}
