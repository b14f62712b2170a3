/*
 * Load and reload contract, with an event an implementer raises to request reloading.
 */
using System;

namespace Common {
	public interface IRequireLoad {
		void Load();
		void Reload();
		event Action ReloadRequested;
	}
}
