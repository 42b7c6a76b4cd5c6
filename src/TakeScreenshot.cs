using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour {
	int screenshotCount; 
	void Update( )
	{
		if( Input.GetKeyDown( "f9" ) )
		{
			string screenshotFilename;
			do
			{
				// increment screenshotCount
				screenshotCount++;

				// if the file exists, increment counter,
				// otherwise use that filename
				screenshotFilename = "screenshot" + screenshotCount + ".png";
			} while (System.IO.File.Exists( screenshotFilename ) );
			Application.CaptureScreenshot( screenshotFilename );
		}
	}
}
