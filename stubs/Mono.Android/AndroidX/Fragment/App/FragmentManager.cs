// Stand-in of AndroidX.Fragment.App.FragmentManager and FragmentTransaction: a transaction's
// operations run in order at Commit, and then, as in AndroidX, each fragment they name moves once
// to the state they leave it in (added and attached: its view is created inside the container view
// id; removed or detached: its view is destroyed); Hide/Show change its visibility. The app adds no
// transaction to the back stack, so it stays empty.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly Fragment parent;
        readonly List<Fragment> added = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity, Fragment parent = null)
        {
            this.activity = activity;
            this.parent = parent;
        }

        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => 0;
        public bool IsDestroyed { get; internal set; }

        public event EventHandler BackStackChanged;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal void Enqueue(FragmentTransaction t)
        {
            pending.Add(t);
            Android.OS.Looper.MainLooper.Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            bool any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var t = pending[0];
                pending.RemoveAt(0);
                t.Execute();
            }
            return any;
        }

        public bool PopBackStackImmediate() => false;

        ViewGroup Container(int id)
        {
            if (id == 0)
                return null;
            var v = parent != null ? parent.View?.FindViewById(id) : activity.FindViewById(id);
            return v as ViewGroup ?? throw new System.ArgumentException("No view found for id 0x" + id.ToString("x") + " for fragment");
        }

        /// <summary>Set while a transaction's operations run: views wait for MoveToExpectedState.</summary>
        internal bool Deferring;

        internal void MoveToExpectedState(IEnumerable<Fragment> fragments)
        {
            foreach (var f in fragments.Distinct().ToList())
            {
                if (!added.Contains(f))
                    Removed(f);
                else if (f.IsDetached && f.View != null)
                    DestroyView(f);
                else if (!f.IsDetached && f.View == null)
                    CreateView(f, Container(f.Id));
            }
        }

        internal void DoAdd(Fragment f, int containerId, string tag)
        {
            if (added.Contains(f))
                throw new System.InvalidOperationException("Fragment already added: " + f);
            var container = Container(containerId);
            f.Id = containerId;
            if (tag != null)
                f.Tag = tag;
            f.FragmentManager = this;
            f.Activity = activity;
            f.IsRemoving = false;
            added.Add(f);
            f.IsAdded = true;
            f.OnAttach(activity);
            f.OnCreate(null);
            if (!f.IsDetached && !Deferring)
                CreateView(f, container);
        }

        void CreateView(Fragment f, ViewGroup container)
        {
            var view = f.OnCreateView(LayoutInflater.From(activity), container, null);
            f.View = view;
            if (view != null)
            {
                if (f.IsHidden)
                    view.Visibility = ViewStates.Gone;
                container?.AddView(view);
                f.OnViewCreated(view, null);
            }
            f.OnActivityCreated(null);
            f.OnStart();
            f.OnResume();
            f.IsResumed = true;
        }

        void DestroyView(Fragment f)
        {
            if (f.IsResumed)
            {
                f.OnPause();
                f.OnStop();
                f.IsResumed = false;
            }
            f.OnDestroyView();
            if (f.View?.Parent is ViewGroup g)
                g.RemoveView(f.View);
            f.View = null;
        }

        internal void DoRemove(Fragment f)
        {
            if (!added.Remove(f))
                return;
            f.IsRemoving = true;
            if (!Deferring)
                Removed(f);
        }

        void Removed(Fragment f)
        {
            if (!f.IsAdded)
                return;
            if (f.View != null)
                DestroyView(f);
            f.OnDestroy();
            f.OnDetach();
            f.IsAdded = false;
            f.IsDetached = false;
            f.Activity = null;
        }

        internal void DoDetach(Fragment f)
        {
            if (f.IsDetached || !added.Contains(f))
            {
                f.IsDetached = true;
                return;
            }
            f.IsDetached = true;
            if (!Deferring)
                DestroyView(f);
        }

        internal void DoAttach(Fragment f)
        {
            if (!f.IsDetached)
                return;
            f.IsDetached = false;
            if (added.Contains(f) && !Deferring)
                CreateView(f, Container(f.Id));
        }

        internal void DoHide(Fragment f, bool hidden)
        {
            if (f.IsHidden == hidden)
                return;
            f.IsHidden = hidden;
            if (f.View != null)
                f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
        }

        /// <summary>The activity going through its lifecycle: the fragments follow.</summary>
        internal void DispatchPause() { foreach (var f in added.Where(f => f.IsResumed).ToList()) { f.OnPause(); f.IsResumed = false; } }
        internal void DispatchResume() { foreach (var f in added.Where(f => !f.IsResumed && f.View != null).ToList()) { f.OnResume(); f.IsResumed = true; } }
        internal void DispatchDestroy() { foreach (var f in added.ToList()) DoRemove(f); IsDestroyed = true; }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(string Op, Fragment Fragment, int Container, string Tag)> ops = new List<(string, Fragment, int, string)>();
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op("add", fragment, containerViewId, null);
        public FragmentTransaction Remove(Fragment fragment) => Op("remove", fragment, 0, null);
        public FragmentTransaction Hide(Fragment fragment) => Op("hide", fragment, 0, null);
        public FragmentTransaction Show(Fragment fragment) => Op("show", fragment, 0, null);
        public FragmentTransaction Detach(Fragment fragment) => Op("detach", fragment, 0, null);
        public FragmentTransaction Attach(Fragment fragment) => Op("attach", fragment, 0, null);
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        FragmentTransaction Op(string op, Fragment f, int container, string tag)
        {
            if (f == null)
                throw new ArgumentNullException(nameof(f));
            ops.Add((op, f, container, tag));
            return this;
        }

        /// <summary>As on a phone, the operations run later on the main thread, with every operation
        /// the transaction holds by then; a second commit throws.</summary>
        public int Commit()
        {
            if (committed)
                throw new System.InvalidOperationException("commit already called");
            committed = true;
            manager.Enqueue(this);
            return -1;
        }

        public int CommitAllowingStateLoss() => Commit();

        internal void Execute()
        {
            manager.Deferring = true;
            try
            {
                foreach (var (op, f, container, tag) in ops.ToList())
                    Run(op, f, container, tag);
            }
            finally
            {
                manager.Deferring = false;
            }
            manager.MoveToExpectedState(ops.Select(o => o.Fragment));
        }

        void Run(string op, Fragment f, int container, string tag)
        {
            switch (op)
            {
                case "add":
                    manager.DoAdd(f, container, tag);
                    break;
                case "remove":
                    manager.DoRemove(f);
                    break;
                case "hide":
                    manager.DoHide(f, true);
                    break;
                case "show":
                    manager.DoHide(f, false);
                    break;
                case "detach":
                    manager.DoDetach(f);
                    break;
                case "attach":
                    manager.DoAttach(f);
                    break;
            }
        }
    }
}
