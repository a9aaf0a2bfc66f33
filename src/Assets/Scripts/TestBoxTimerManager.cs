/*
 * Holds registered ITestBoxTimer objects, each at most once, and forwards ReduceTime to all of
 * them. Level box slots register through Singleton<TestBoxTimerManager>.Instance.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic ;
using System ;


public class TestBoxTimerManager : ITestBoxTimer
{
	private IList< ITestBoxTimer > testBoxTimerLst ;

	private TestBoxTimerManager( )
	{
		testBoxTimerLst = new List< ITestBoxTimer >( ) ;
	}

	public void Regist( ITestBoxTimer _boxTimerTest )
	{
		if ( !testBoxTimerLst.Contains( _boxTimerTest ) )
		{
			testBoxTimerLst.Add( _boxTimerTest ) ;
		}
	}

	public void Remove( ITestBoxTimer _boxTimerTest )
	{
		if ( testBoxTimerLst.Contains( _boxTimerTest ) )
		{
			testBoxTimerLst.Remove( _boxTimerTest ) ;
		}
	}

	public void ReduceTime(int _minutes){
		// Runs backwards, so an entry removed during its call does not shift the ones still to be
		// visited.
		for ( int i = testBoxTimerLst.Count - 1;i >= 0;i -- ) {
			testBoxTimerLst[ i ].ReduceTime( _minutes ) ;
		}
	}
}
