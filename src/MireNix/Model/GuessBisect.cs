/*
 * Finds an x where methodToCall(x) equals target: it steps outward from a starting guess by a
 * growing factor until the residual methodToCall(x) - target changes sign, then repeatedly halves
 * that bracket at its midpoint. All working values live in instance fields that ResetVariables
 * clears at the start of each call, so calls on one instance must not overlap. Any exception is
 * logged, shown through BriveroState.MessageDisplay, and makes the result 0.
 */
using System;

using MireNix.Helper;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for GuessBisect.
	/// </summary>
	public class GuessBisect
	{

		protected double 	X1; 
		protected double	A1;
		protected double	X2;
		protected double	A2;
		protected double 	XP;
		protected double	XN;
		protected double	AP;
		protected double	AN;
		protected double	X3;
		protected double	A3;
		protected double	counter;
		/// <summary>
		/// Relative step size: with the default guess 1.0 the second probe is at 1.01, and each
		/// doubling during the range search raises the factor to 1.02, 1.04 and so on.
		/// </summary>
		protected double	change = 0.01;

		#region Constructor from original source

		public GuessBisect()		// constructor
		{
		}
		#endregion

		public double Bisect( BisecMethodDelegate methodToCall, double target, double tolerance)
		{
			return Bisect(methodToCall, target, tolerance, 1.0);
		}

		public double Bisect( BisecMethodDelegate methodToCall, double target, double tolerance, double guess)
		{
					// Description: Uses the regula falsi method of iterating toward the root

			try
			{

				this.ResetVariables();				

				X1 = guess;
				A1 = methodToCall(X1) - target;
				X2 = X1 * (1 + change);
				A2 = methodToCall(X2) - target;
				// A negative product means the guess and the probe already straddle the target; a
				// product of exactly zero is handled like the same-sign case.
				if (A1 * A2 < 0)
				{
					if (A1 > 0)	// Find positive side
					{
						XP = X1;
						AP = A1;
						XN = X2;
						AN = A2;
					}
					else
					{
						XN = X1;
						AN = A1;
						XP = X2;
						AP = A2;
					}
				}
				else
				{
					// With both residuals on the same side, if the residual moved away from zero
					// between X1 and X2, change is negated so the following steps head the other
					// way.
					if (A1 > 0)
					{
						if (A1 <= A2)
							change = -change;
					}
					else
					{
						if (A1 > A2)
							change = -change;
					}
				}

				// Example with guess 1.0 and no reversal: change becomes 0.02 and X2 becomes 1.01
				// × 1.02 = 1.0302.
				if (A1 * A2 >= 0)
				{
					X1 = X2;
					A1 = A2;
					change *= 2;
					X2 *= (1 + change);				
					A2 = methodToCall(X2) - target;
					// Both range searches compare against the same target, and neither runs once
					// this step has crossed the root.
					if (A1 > 0 && A2 > 0)
						GetCorrrectRangeA2Greater(methodToCall, target);
					else if (A1 < 0 && A2 < 0)
						GetCorrrectRangeA2LessThan(methodToCall, target);
				}

				if (A1 > 0)
				{	// find edges of positive area now
					AP = A1;
					XP = X1;
					AN = A2;
					XN = X2;
				}
				else
				{
					AP = A2;
					XP = X2;
					AN = A1;
					XN = X1;
				}

				// Get more precise
				counter = 0;
				do
				{					
					if (counter > 50)
						break;

					// Each pass replaces whichever end has a residual of the midpoint's sign; the
					// loop stops once the positive residual AP is at most tolerance or after 51
					// midpoint evaluations.
					X3 = (XP + XN) / 2;
					A3 = methodToCall(X3) - target;
					if (A3 >0)
					{
						AP = A3;
						XP = X3;  // make smaller positive
					}
					else
					{
						AN = A3;  // make larger negative
						XN = X3;
					}
					counter++;
				}
				while(AP > tolerance);

				// The Hack Zone - 
				if (XP > Convert.ToDouble(decimal.MaxValue))
					return Convert.ToDouble(7922816251426433759354395033.5m);

				if (XP < Convert.ToDouble(decimal.MinValue))
					return Convert.ToDouble(-7922816251426433759354395033.5m);

				// Returns the end on the positive side of the target, not the last midpoint.
				return XP;
			}
			catch (Exception exception)
			{
				Logger.Error("GuessBisect", exception);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
			}

			return 0;
		}
		private void ResetVariables()
		{
			X1 = 0; 
			A1 = 0;
			X2 = 0;
			A2 = 0;
			change = 0.01;
			XP = 0;
			XN = 0;
			AP = 0;
			AN = 0;
			X3 = 0;
			A3 = 0;
			counter = 0;
		}
		private void GetCorrrectRangeA2Greater(BisecMethodDelegate methodToCall, double target)
		{
			try
			{
				do 
				{
					if(counter>50)
					break; 			   
				  	X1 = X2;
					A1 = A2;
					change *=2;
					X2 *= (1 + change);
					A2 = methodToCall(X2)-target;
					counter++;
				} while((A2 > 0));
			}
			catch (Exception exception)
			{
				Logger.Error("GuessBisect", exception);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
			}
		}
		private void GetCorrrectRangeA2LessThan(BisecMethodDelegate methodToCall, double target)
		{
			try
			{
				do 
				{
					if(counter>50)
						break; 			   
					X1 = X2;
					A1 = A2;
					change *=2;
					X2 *= (1 + change);
					A2 = methodToCall(X2)-target;
					counter++;
				} while((A2 < 0));
			}
			catch (Exception exception)
			{
				Logger.Error("GuessBisect", exception);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
			}
		}
	}
}
