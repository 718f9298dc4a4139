/*
 * Reads branch rows from the app-wide database object App.db and hands them back either as plain
 * Branch lists or as one BranchViewModel whose Items list holds a per-branch copy of each row's
 * fields. Most queries come in pairs. The synchronous form lets exceptions reach the caller. The
 * Task form runs the same query on DBConn inside a started task and turns any exception into a
 * null result. Writes are passed to the inherited CDataObject<Branch> members, and the instance
 * keeps no state of its own, so every call goes straight to App.db.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AlteDor
{
    /// <summary>
    /// Instances hold no fields, so one instance can serve any number of calls, and wrapping it in
    /// a using block frees nothing because Dispose is empty.
    /// </summary>
    public class Branches : CDataObject<Branch>, IDisposable
    {

        /// <summary>
        /// Loads every row of the Branch table into a list. Any failure in the query is swallowed
        /// and reported as null, so callers must tell null (an error) apart from an empty list (no
        /// branches).
        /// </summary>
        public List<Branch> Branches_SelectAll()
        {

            try
            {
                return App.db.DBConn.Table<Branch>().ToList();
            }
            catch (Exception)
            {

                return null;
            }

        }

        /// <summary>
        /// Uses the asynchronous connection DBConnAsync instead of DBConn and has no catch. A
        /// failing query therefore shows up as a faulted task that throws at the await, unlike the
        /// null returned by Branches_SelectAll.
        /// </summary>
        public async Task<List<Branch>> Branches_SelectAllAsync()
        {
                return await App.db.DBConnAsync.Table<Branch>().ToListAsync();
        }


        /// <summary>
        /// Builds the all-branches view model on a background task. The task is created cold and
        /// started before it is returned, so the query is already running when the caller receives
        /// it; awaiting it yields null on any exception instead of throwing.
        /// </summary>
        public Task<BranchViewModel> BranchesViewModel_SelectAllAsync()
        {
           
            // The lambda uses the synchronous DBConn, so the query blocks whichever thread the
            // scheduler picks rather than the caller's thread.
            Task<BranchViewModel> task = new Task<BranchViewModel>(() =>
            {
                try
                {
                    List<Branch> branches = App.db.DBConn.Table<Branch>().ToList();




                    // The outer BranchViewModel is only a container, and only its Items list is
                    // filled. With no rows it comes back with an empty Items list, not null.
                    BranchViewModel BranchViewModel = new BranchViewModel();
                    foreach (Branch branch in branches)
                    {

                        // Each branch becomes its own BranchViewModel with a field-by-field copy
                        // of the row, Distance included. A new Branch column has to be added here
                        // and in every sibling projection below to reach the view model.
                        BranchViewModel.Items.Add(new BranchViewModel()
                        {

                            Address = branch.Address,

                            BranchID = branch.BranchID,

                            BranchType = branch.BranchType,

                            CityID = branch.CityID,

                            Code = branch.Code,

                            Coordinate = branch.Coordinate,

                            MobileNumber1 = branch.MobileNumber1,

                            MobileNumber2 = branch.MobileNumber2,

                            Name = branch.Name,

                            PostalCode = branch.PostalCode,

                            PreNumber = branch.PreNumber,
                            Distance = branch.Distance
                            

                        });
                    }

                    return BranchViewModel;
                }
                catch (Exception)
                {

                    return null;
                }

            });

            // Task.Start queues the work on TaskScheduler.Current. Without this call the returned
            // task would never run, and an await on it would never complete.
            task.Start();
            return task;
        }

        /// <summary>
        /// Does the same projection as BranchesViewModel_SelectAllAsync, but on the calling thread
        /// and without a catch, so database errors reach the caller as exceptions rather than as
        /// null.
        /// </summary>
        public BranchViewModel BranchesViewModel_SelectAll()
        {
            List<Branch> branches = App.db.DBConn.Table<Branch>().ToList();

            BranchViewModel BranchViewModel = new BranchViewModel();
            foreach (Branch branch in branches)
            {

                BranchViewModel.Items.Add(new BranchViewModel()
                {

                    Address = branch.Address,

                    BranchID = branch.BranchID,

                    BranchType = branch.BranchType,

                    CityID = branch.CityID,

                    Code = branch.Code,

                    Coordinate = branch.Coordinate,

                    MobileNumber1 = branch.MobileNumber1,

                    MobileNumber2 = branch.MobileNumber2,

                    Name = branch.Name,

                    PostalCode = branch.PostalCode,

                    PreNumber = branch.PreNumber,
                    Distance = branch.Distance

                });
            }
            return BranchViewModel;

        }


        /// <summary>
        /// Task form of the city-ordered listing. Like the other Task variants, it is started
        /// before it is returned and yields null on any failure.
        /// </summary>
        public Task<BranchViewModel> BranchesViewModel_SelectAllOrderByCityAsync()
        {

           
            Task<BranchViewModel> task = new Task<BranchViewModel>(() =>
            {
                try
                {

                    
                    // Sorts ascending by CityID, so rows with CityID 3, 1, 2 come back as 1, 2, 3.
                    // This query does not fix the order of branches that share a CityID.
                    List<Branch> branches = App.db.DBConn.Table<Branch>().OrderBy(v=>v.CityID).ToList();




                    BranchViewModel BranchViewModel = new BranchViewModel();
                    foreach (Branch branch in branches)
                    {

                        // Unlike the other projections, this one does not copy Distance, so these
                        // items keep whatever Distance value a new BranchViewModel starts with.
                        BranchViewModel.Items.Add(new BranchViewModel()
                        {

                            Address = branch.Address,

                            BranchID = branch.BranchID,

                            BranchType = branch.BranchType,

                            CityID = branch.CityID,

                            Code = branch.Code,

                            Coordinate = branch.Coordinate,

                            MobileNumber1 = branch.MobileNumber1,

                            MobileNumber2 = branch.MobileNumber2,

                            Name = branch.Name,

                            PostalCode = branch.PostalCode,

                            PreNumber = branch.PreNumber,
                           

                        });
                    }

                    return BranchViewModel;
                }
                catch (Exception)
                {

                    return null;
                }

            });

            task.Start();
            return task;
        }


        /// <summary>
        /// Synchronous counterpart of the city-ordered listing. Exceptions propagate to the caller,
        /// and Distance is likewise left unset on each item.
        /// </summary>
        public BranchViewModel BranchesViewModel_SelectAllOrderByCity()
        {
            List<Branch> branches = App.db.DBConn.Table<Branch>().OrderBy(v=>v.CityID).ToList();

                BranchViewModel BranchViewModel = new BranchViewModel();
                foreach (Branch branch in branches)
                {

                    BranchViewModel.Items.Add(new BranchViewModel()
                    {

                        Address = branch.Address,

                        BranchID = branch.BranchID,

                        BranchType = branch.BranchType,

                        CityID = branch.CityID,

                        Code = branch.Code,

                        Coordinate = branch.Coordinate,

                        MobileNumber1 = branch.MobileNumber1,

                        MobileNumber2 = branch.MobileNumber2,

                        Name = branch.Name,

                        PostalCode = branch.PostalCode,

                        PreNumber = branch.PreNumber,
                       

                    });
                }

                return BranchViewModel;
        }


        /// <summary>
        /// Task form of the text search. A null result from the awaited task means the query threw,
        /// while an empty Items list means nothing matched.
        /// </summary>
        public Task<BranchViewModel> BranchesViewModel_FilterNameAsync(string name)
        {
            Task<BranchViewModel> task = new Task<BranchViewModel>(() =>
            {
                try
                {
                    // A branch matches when the search text appears in either its Name or its
                    // Address. For example, "Park" finds a branch named "Park Square" as well as
                    // one whose Address contains "Park Road".
                    List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.Name.Contains(name) || v.Address.Contains(name)).ToList();

                    BranchViewModel BranchViewModel = new BranchViewModel();
                    foreach (Branch branch in branches)
                    {

                        BranchViewModel.Items.Add(new BranchViewModel()
                        {

                            Address = branch.Address,

                            BranchID = branch.BranchID,

                            BranchType = branch.BranchType,

                            CityID = branch.CityID,

                            Code = branch.Code,

                            Coordinate = branch.Coordinate,

                            MobileNumber1 = branch.MobileNumber1,

                            MobileNumber2 = branch.MobileNumber2,

                            Name = branch.Name,

                            PostalCode = branch.PostalCode,

                            PreNumber = branch.PreNumber,
                            Distance = branch.Distance
                           

                        });
                    }

                    return BranchViewModel;
                }
                catch (Exception)
                {

                    return null;
                }

            });

            task.Start();
            return task;
        }

        /// <summary>
        /// Synchronous text search over Name and Address with the same matching rule as
        /// BranchesViewModel_FilterNameAsync, but errors are thrown instead of being turned into
        /// null.
        /// </summary>
        public BranchViewModel BranchesViewModel_FilterName(string name)
        {
       
                List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.Name.Contains(name) || v.Address.Contains(name)).ToList();

                BranchViewModel BranchViewModel = new BranchViewModel();
                foreach (Branch branch in branches)
                {

                    BranchViewModel.Items.Add(new BranchViewModel()
                    {

                        Address = branch.Address,

                        BranchID = branch.BranchID,

                        BranchType = branch.BranchType,

                        CityID = branch.CityID,

                        Code = branch.Code,

                        Coordinate = branch.Coordinate,

                        MobileNumber1 = branch.MobileNumber1,

                        MobileNumber2 = branch.MobileNumber2,

                        Name = branch.Name,

                        PostalCode = branch.PostalCode,

                        PreNumber = branch.PreNumber,
                        Distance = branch.Distance

                    });
                }

                return BranchViewModel;
            

        }


        /// <summary>
        /// Task form of the city filter. The lambda captures the city argument, so the query uses
        /// the value passed at call time.
        /// </summary>
        public Task<BranchViewModel> BranchesViewModel_FilterCityAsync(int city)
        {
            Task<BranchViewModel> task = new Task<BranchViewModel>(() =>
                {
                    try
                    {
                        // Matches CityID exactly, so a city with no branches gives an empty Items
                        // list.
                        List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.CityID == city).ToList();

                        BranchViewModel BranchViewModel = new BranchViewModel();
                        foreach (Branch branch in branches)
                        {

                            BranchViewModel.Items.Add(new BranchViewModel()
                            {

                                Address = branch.Address,

                                BranchID = branch.BranchID,

                                BranchType = branch.BranchType,

                                CityID = branch.CityID,

                                Code = branch.Code,

                                Coordinate = branch.Coordinate,

                                MobileNumber1 = branch.MobileNumber1,

                                MobileNumber2 = branch.MobileNumber2,

                                Name = branch.Name,

                                PostalCode = branch.PostalCode,

                                PreNumber = branch.PreNumber,
                                Distance = branch.Distance

                            });
                        }

                        return BranchViewModel;
                    }
                    catch (Exception)
                    {

                        return null;
                    }

                });

            task.Start();
            return task;
        }

        /// <summary>
        /// Synchronous city filter with the same equality test on CityID and no catch.
        /// </summary>
        public BranchViewModel BranchesViewModel_FilterCity(int city)
        {
         
                List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.CityID == city).ToList();

                BranchViewModel BranchViewModel = new BranchViewModel();
                foreach (Branch branch in branches)
                {

                    BranchViewModel.Items.Add(new BranchViewModel()
                    {

                        Address = branch.Address,

                        BranchID = branch.BranchID,

                        BranchType = branch.BranchType,

                        CityID = branch.CityID,

                        Code = branch.Code,

                        Coordinate = branch.Coordinate,

                        MobileNumber1 = branch.MobileNumber1,

                        MobileNumber2 = branch.MobileNumber2,

                        Name = branch.Name,

                        PostalCode = branch.PostalCode,

                        PreNumber = branch.PreNumber,
                        Distance = branch.Distance

                    });
                }

                return BranchViewModel;
           

        }


        /// <summary>
        /// Combines both filters with AND: the branch must belong to city, and its Name must
        /// contain name. Unlike BranchesViewModel_FilterName, this method does not search Address,
        /// so text found only in an address does not match.
        /// </summary>
        public BranchViewModel BranchesViewModel_FilterCityName(int city,string name)
        {
           


            List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.CityID == city && v.Name.Contains(name)).ToList();

            BranchViewModel BranchViewModel = new BranchViewModel();
            foreach (Branch branch in branches)
            {

                BranchViewModel.Items.Add(new BranchViewModel()
                {

                    Address = branch.Address,

                    BranchID = branch.BranchID,

                    BranchType = branch.BranchType,

                    CityID = branch.CityID,

                    Code = branch.Code,

                    Coordinate = branch.Coordinate,

                    MobileNumber1 = branch.MobileNumber1,

                    MobileNumber2 = branch.MobileNumber2,

                    Name = branch.Name,

                    PostalCode = branch.PostalCode,

                    PreNumber = branch.PreNumber,
                    Distance = branch.Distance

                });
            }

            return BranchViewModel;


        }


        /// <summary>
        /// Task form of the combined city-and-name filter. It is started before it is returned and
        /// yields null on any exception.
        /// </summary>
        public Task<BranchViewModel> BranchesViewModel_FilterCityNameAsync(int city,string name)
        {
            Task<BranchViewModel> task = new Task<BranchViewModel>(() =>
            {
                try
                {
                    List<Branch> branches = App.db.DBConn.Table<Branch>().Where(v => v.CityID == city && v.Name.Contains(name)).ToList();

                    BranchViewModel BranchViewModel = new BranchViewModel();
                    foreach (Branch branch in branches)
                    {

                        BranchViewModel.Items.Add(new BranchViewModel()
                        {

                            Address = branch.Address,

                            BranchID = branch.BranchID,

                            BranchType = branch.BranchType,

                            CityID = branch.CityID,

                            Code = branch.Code,

                            Coordinate = branch.Coordinate,

                            MobileNumber1 = branch.MobileNumber1,

                            MobileNumber2 = branch.MobileNumber2,

                            Name = branch.Name,

                            PostalCode = branch.PostalCode,

                            PreNumber = branch.PreNumber,
                            Distance = branch.Distance

                        });
                    }

                    return BranchViewModel;
                }
                catch (Exception)
                {

                    return null;
                }

            });

            task.Start();
            return task;

        }




        /// <summary>
        /// These write methods add no logic of their own. They pass the row or list to the
        /// inherited CDataObject&lt;Branch&gt; members, so they behave exactly as those members do.
        /// </summary>
        public void Branches_Insert(Branch row)
        {
            this.Insert(row);
        }

        public void Branches_InsertAll(List<Branch> rows)
        {
            this.InsertAll(rows);
        }

        public void Branches_Update(Branch row)
        {
            this.Update(row);
        }

        public void Branches_UpdateAll(List<Branch> rows)
        {
            this.UpdateAll(rows);
        }

        /// <summary>
        /// The body is empty and does not close the shared App.db connections, so disposing an
        /// instance has no effect on later queries.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
