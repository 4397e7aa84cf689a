using System;
using System.Collections.Generic;

/// <summary>
/// Named events: listeners are called by id; echoes are questions by id that every listener answers.
/// </summary>
public class Caller {
	Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();
	Dictionary<string, List<Delegate>> echoes = new Dictionary<string, List<Delegate>>();

	static List<Delegate> For(Dictionary<string, List<Delegate>> table, string id) {
		List<Delegate> list;
		if (!table.TryGetValue(id, out list)) {
			list = new List<Delegate>();
			table[id] = list;
		}
		return list;
	}

	public void Listen(string id, Action action) { For(listeners, id).Add(action); }
	public void Listen<T>(string id, Action<T> action) { For(listeners, id).Add(action); }
	public void CancelListen(string id, Action action) { For(listeners, id).Remove(action); }
	// Without an action, every listener of the id goes.
	public void CancelListen(string id) { listeners.Remove(id); }

	public void Call(string id) {
		foreach (Delegate d in For(listeners, id).ToArray()) {
			if (d is Action) ((Action)d)();
		}
	}
	public void Call<T>(string id, T param) {
		foreach (Delegate d in For(listeners, id).ToArray()) {
			if (d is Action<T>) ((Action<T>)d)(param);
			else if (d is Action) ((Action)d)();
		}
	}

	public void ListenEcho<T>(string id, Func<T> echo) { For(echoes, id).Add(echo); }
	public void CancelListenEcho<T>(string id, Func<T> echo) { For(echoes, id).Remove(echo); }

	// True when any listener answers true.
	public bool Echo(string id) {
		bool any = false;
		foreach (Delegate d in For(echoes, id).ToArray()) {
			if (d is Func<bool> && ((Func<bool>)d)()) any = true;
		}
		return any;
	}
	// Every answer that isn't null.
	public IEnumerable<T> Echo<T>(string id) {
		List<T> answers = new List<T>();
		foreach (Delegate d in For(echoes, id).ToArray()) {
			if (!(d is Func<T>)) continue;
			T answer = ((Func<T>)d)();
			if (answer != null) answers.Add(answer);
		}
		return answers;
	}
}
