using System;

public class Loto {
	public static bool isSuper;
	public static bool pinataShown;
	public Action finishPinataCallback;
}
