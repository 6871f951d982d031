/*
 * Loan offer; NeighborLoan copies its t into the active loan.
 */
using System;

[Serializable]
public class LoanOption : Loan
{
	public int money;

	public int win;

	public float coof;
}
