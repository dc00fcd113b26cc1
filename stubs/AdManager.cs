// Stand-in for the ad service: no ad network, it prints one line of what it would show.
using System;

public class AdManager
{
	public static AdManager Instance { get; } = new AdManager();

	public void ShowBanner() => Console.WriteLine("Ad: banner shown");
	public void HideBanner() => Console.WriteLine("Ad: banner hidden");
	public void ShowSequence(int index) => Console.WriteLine("Ad: sequence " + index);
}
