// Stand-in for the Kongregate SDK's API object (namespace Kongregate): one instance whose stats
// and analytics keep everything submitted to them, for the host and tests to read. Nothing is
// sent anywhere.
using System;
using System.Collections.Generic;

namespace Kongregate {

public class KongregateAPI {
	static KongregateAPI api;

	KongregateStats stats = new KongregateStats();
	KongregateAnalytics analytics = new KongregateAnalytics();

	// The one API object, made the first time it is asked for.
	public static KongregateAPI GetAPI() {
		if (api == null) {
			api = new KongregateAPI();
		}
		return api;
	}
	public KongregateStats Stats {
		get { return stats; }
	}
	public KongregateAnalytics Analytics {
		get { return analytics; }
	}
}

public class KongregateStats {
	// stat name -> last value submitted
	public Dictionary<string, long> values = new Dictionary<string, long>();
	// every submission, in order
	public List<KeyValuePair<string, long>> submissions = new List<KeyValuePair<string, long>>();

	public void Submit(string statName, long value) {
		values[statName] = value;
		submissions.Add(new KeyValuePair<string, long>(statName, value));
	}
}

public class KongregateAnalytics {
	// every event, in order: collection name and its fields
	public List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public void AddEvent(string collection, Dictionary<string, object> fields) {
		events.Add(new KeyValuePair<string, Dictionary<string, object>>(collection, fields));
	}
}

}
