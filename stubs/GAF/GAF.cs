// Stand-in for the GAF animation runtime (GAFInternal.Core): a transform whose colour data
// (multiplier, offset) can be read and set, and a movie clip that is playing or stopped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core {

public class GAFTransform : MonoBehaviour {
	// Key: the colour multiplier (white: unchanged); Value: the colour offset (none).
	KeyValuePair<Color, Color> _localColorData = new KeyValuePair<Color, Color>(new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 0f, 0f));

	public KeyValuePair<Color, Color> localColorData {
		get { return _localColorData; }
		set { _localColorData = value; }
	}
}

public class GAFBaseClip : MonoBehaviour {
	// A clip plays from the start until stopped.
	bool _isPlaying = true;

	public bool isPlaying {
		get { return _isPlaying; }
	}
	public void play() {
		_isPlaying = true;
	}
	public void stop() {
		_isPlaying = false;
	}
}

}
