/// <summary>
/// A plain data holder of ints, a float, flags and two longs, without methods.
/// </summary>
public class KongStats {
	public int NL;
	public float NLM;
	public bool bc;
	public bool bg;
	public bool dc;
	public bool na;
	public bool sp;
	public long earn;
	public long earn2;
	public bool firstCharge;
	public bool isKongregate;
	public int nP;
}
