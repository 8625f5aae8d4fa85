using System;
using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.LVDamAnt.Acq.Data
{
	/// <summary>
	/// Summary description for LVDamAntUtil.
	/// </summary>
	public class LVDamAntUtil
	{
		public LVDamAntUtil()
		{
		}

		/// <summary>
		/// Combines E (theta) and H (phi) cuts into a surface. At each theta, the E value is
		/// blended linearly toward E at theta+180 as phi moves from 0 to 180, then scaled by
		/// H(phi). The sign is negated for theta in [90, 270).
		/// </summary>
		public static LVSphericTable From2PlansTo3D(LVCircularTable aEPlan, LVCircularTable aHPlan)
		{
			float coef = 0;
			float f;
			float signCoef = 1;
			LVSphericTable retTable = new LVSphericTable(
				aEPlan.Max, 
				aHPlan.Max,
				aEPlan.Increment, 
				aHPlan.Increment);

			for(float teta = 0; teta < aEPlan.Max; teta += aEPlan.Increment)
			{
				if(teta >= 90 && teta < 270)
				{
					signCoef = -1;
				}
				else
				{
					signCoef = 1;
				}

				for(float fi = 0; fi < aHPlan.Max; fi += aHPlan.Increment)
				{
					if(teta >= 90 && teta < 270)
				        {
					        if(fi < 180)
							{
								coef = (180 - fi) / 180;
							}
							else
							{
								coef = (fi - 180) / 180;
							}
					}
					else
					{
						if(fi < 180)
						{
							coef = fi / 180;
						}
						else
						{
							coef = (360 - fi) / 180;
						}
					}

					f = aEPlan[teta] - ((aEPlan[teta] - aEPlan[teta + 180]) * coef);

					retTable[teta, fi] = f * aHPlan[fi]  * signCoef;
				}
			}
			return retTable;
		}
		/// <summary>
		/// Returns directivity in dB from linear E and H cuts. For E, the sum is taken over ±90
		/// degrees around its peak, weighted by |cos|.
		/// </summary>
		public static float CalculateDirectivity(LVCircularTable aEPlan, LVCircularTable aHPlan)
		{
			// gain should be maximum divided by integral of (total radiation at 360 degrees)

			LVCircularTable linE;							
			LVCircularTable linH;							

			float totalE, totalH, maxPowerE, maxPowerH;

			// convert E plan from dbms to linear
			linE = new LVCircularTable(aEPlan.Max, aEPlan.Increment);
			totalE = 0;
			maxPowerE = 0;

			for(float i = 0; i < aEPlan.Max; i += aEPlan.Increment) 
			{
				linE[i] = (float)DbToLin(aEPlan[i]);
				if(linE[i] > linE[maxPowerE])
				{
					maxPowerE = i;
				}
			}

			for(float j = maxPowerE - 90; j < maxPowerE + 90; j += linE.Increment) 
			{ 
				totalE = totalE + (float)(linE[j] * Math.Abs(Math.Cos(j * Math.PI / 180))); 
			} 

			// convert H plan from dbms to linear 
			linH = new LVCircularTable(aHPlan.Max, aHPlan.Increment); 
			totalH = 0; 
			maxPowerH = 0;

			for(float i = 0; i < linH.Max; i += linH.Increment) 
			{ 
				linH[i] = (float)DbToLin(aHPlan[i]); 
				totalH = totalH + linH[i]; 
				if(linH[i] > linH[maxPowerH])
				{
					maxPowerH = i;
				}
			}

			// calculate directivity
			// The power is integrated on a sphere.
			// Since 1 is simuled, that integral should take into account on hemisphere only.
			return (float)LinToDb((2 * linE[maxPowerE] * linH[maxPowerH]) / (Math.PI * (totalE / 180) * (totalH / 360))); 
		}
		
		public static double LinToDb(double aLinValue) 
		{ 
			return 10d * Math.Log10(aLinValue); 
		} 
  
		public static double DbToLin(double aDbValue) 
		{ 
			return Math.Pow(10.0, aDbValue / 10.0); 
		} 

	}
}
