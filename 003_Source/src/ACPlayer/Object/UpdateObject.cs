/*
 * Abstract contract giving player objects an engine-driven initialize step and a timed update.
 */
using System;

namespace ACPlayer.Object
{
	public abstract class UpdateObject
	{
		public abstract void Initialize(ACPlayerEngine acPlayerEngine);
		public abstract void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime);
	}
}
