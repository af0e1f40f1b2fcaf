/*
 * Retry counter: Next is true while the check holds and no more than max calls have passed, for
 * example 20 calls for max 20; a max of 0 or less has no limit.
 */
using System;

public class TryLoop {
	Func<bool> check_method;
	public int count;
	public int max = 1;

	public TryLoop () {
		max = LoaderSetting.tryloop_max_try;
	}

	public TryLoop ( int v ) {
		max = v;
	}

	public TryLoop setMethod( Func<bool> m ) {
		check_method = m;
		return this;
	}

	public bool Next ( ) {
		return check_method() && ( max <= 0 || !(( count += 1 ) > max) );
	}
}
