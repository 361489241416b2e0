// Stand-in for TALVERELData, the host application's type library: the objects that the practice
// application hands the ledger through DataRowset.AppObject. Interfaces only; the caller
// implements them.
using System;

namespace TALVERELData
{
    public interface _LedgerSettings
    {
        string AcctIDClaimIDSeparator { get; }
        bool LedgerPaymentsZero { get; }
        bool PermitNegBalances { get; }
        bool PermitNegBalancesWarning { get; }
    }

    public interface _Operator
    {
        int OperatorID { get; }
        string Provider { get; }
    }

    public interface _IApplication
    {
        _LedgerSettings LedgerSettings { get; }
        _Operator CurrentOperator { get; }
        DateTime CurrentPostDate { get; }
        string CurrentPractice { get; }
    }

    public interface IApplication : _IApplication
    {
    }
}
