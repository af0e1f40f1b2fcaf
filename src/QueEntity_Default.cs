/*
 * Wraps an action so a queue can run it through Execute.
 */
using UnityEngine;
using System;

public class QueEntity_Default : IQueEntity {
	private System.Action action;
	public QueEntity_Default( System.Action e ){
		action = e;
	}
	public void Execute() {
		action();
	}
}
