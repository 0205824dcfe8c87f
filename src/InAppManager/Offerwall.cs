/*
 * Holds five parameterless methods, each with an empty body, so calling them does nothing.
 */
using UnityEngine;

namespace InAppManager
{
	public class Offerwall
	{
		public void TNK()
		{

		}

		public void AdPopCorn()
		{
		}
		
		public void TabJoy()
		{
		}
		
		public void NAS()
		{
		}
		
		public void Video()
		{
		}
	}
}
