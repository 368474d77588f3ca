/*
 * Counts of green, amber and red items plus unanalysed and locked ones. They are plain integers
 * starting at 0, and nothing here totals or checks them.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class Chart
	{
		private int green;
		private int amber;
		private int red;
		private int unanalysed;
		private int locked;
		public Chart() { }

		public int Green { get { return green; } set { green = value; } }
		public int Amber { get { return amber; } set { amber = value; } }
		public int Red { get { return red; } set { red = value; } }
		public int Unanalysed { get { return unanalysed; } set { unanalysed = value; } }
		public int Locked { get { return locked; } set { locked = value; } }
	}
}
