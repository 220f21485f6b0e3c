/*
 * A node holding an inspector-set Controller, through which subclasses reach shared game state.
 */
using UnityEngine;
using Telretor;

namespace Telretor.Application.Entities
{
	public class Entity : Node
	{
		[Header ("Entity references")]
		public Controller controller;
	}
}
