using System;
using RaltaLia.AcqInterfaces;
using RaltaLia.Acq;
using RaltaLia.LVDamAnt.Acq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Diagnostics;
using System.Collections;

namespace RaltaLia.LVDamAnt.Acq
{
    /// <summary>
    /// Objet qui crée les autres objets du composant LVDam0xxAcq.
    /// </summary>
    public sealed class LV9507AcqFactory : MarshalByRefObject, IFactory
    {
        private static int mNumInstances = 0;
        private static int mPort = 9030;
        private static Hashtable mRemoteObjects = new Hashtable();
        private bool disposed = false;

        public LV9507AcqFactory()
        {
            if (mNumInstances == 0)
            {
                try
                {
                    ChannelServices.RegisterChannel(new TcpChannel(mPort), false);

                    RemotingConfiguration.RegisterWellKnownServiceType(
                        typeof(RaltaLia.LVDamAnt.Acq.LV9507AcqFactory),
                        "LVDamAntAcq.rem",
                        WellKnownObjectMode.Singleton
                    );

                    mNumInstances++;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        ~LV9507AcqFactory()
        {
            Dispose(false);
        }

        /// <summary>
        /// Retourne le nom de l'AppDomain sur le poste utilisateur.
        /// </summary>
        public string ComponentName
        {
            get { return AppDomain.CurrentDomain.FriendlyName; }
        }

        /// <summary>
        /// Crée un objet en fonction de l'interface demandée et retourne une référence sur celui-ci.
        /// </summary>
        /// <param name="interfaceType">Interface de l'objet à créer.</param>
        /// <param name="args">Arguments du constructeur de l'objet à créer.</param>
        /// <returns>Référence sur l'objet créé.</returns>
        public object CreateInstance(Type interfaceType, object[] args)
        {
            // Est-ce que LV9507AcqFactory a l'implémentation?
            Type[] classes = this.GetType().Assembly.GetTypes();
            string className = string.Empty;
            string assemblyName = this.GetType().Assembly.GetName().Name;
            if (interfaceType == null)
                throw new System.Exception("interfaceType null");
            if (interfaceType.IsInterface)		// la classe d'implémentation est dans LV9507AcqFactory
            {
                foreach (Type classe in classes)
                {
                    if (interfaceType.IsAssignableFrom(classe))
                    {
                        className = classe.FullName;
                        break;
                    }
                }
            }
            else
            {
                foreach (Type classe in classes)
                {
                    if (interfaceType == classe)	// Référence directe sur la classe LV9507Controller
                    {
                        className = classe.FullName;
                        break;
                    }
                }
            }

            if (className == string.Empty && this.GetType().Assembly != interfaceType.Assembly)
            {
                classes = interfaceType.Assembly.GetTypes();
                assemblyName = interfaceType.Assembly.GetName().Name;
                // Est-ce que la classe d'implémentation est dans une autre assembly?
                foreach (Type classe in classes)
                {
                    if (interfaceType.IsAssignableFrom(classe) && !classe.IsInterface)
                    {
                        className = classe.FullName;
                        break;
                    }
                }
            }

            IObjectHandle oh;

            {	// Nécessaire car, dans certains cas la méthode AppDomain.CreateInstance().Unwrap() semble ne pas vouloir faire la conversion en interface.
                if (className.Equals("RaltaLia.IxvaRia.Acq.LV9507Controller"))
                {
                    oh = null;
                    oh = (IObjectHandle)mRemoteObjects[typeof(I9507Controller)];

                    if (oh == null)
                    {
                        try
                        {
                            oh = AppDomain.CurrentDomain.CreateInstance(GetType().Assembly.GetName().Name, className);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.InnerException);
                            throw;
                        }
                        mRemoteObjects.Add(typeof(IBufferController), oh);
                        mRemoteObjects.Add(typeof(IIo), oh);
                        mRemoteObjects.Add(typeof(I9507Controller), oh);
                        mRemoteObjects.Add(typeof(IController), oh);
                    }
                    else if (typeof(IController).IsAssignableFrom(interfaceType))
                    {
                        throw new System.Exception("Impossible d'obtenir une deuxième référence sur I9507Controller.");
                    }
                    return oh.Unwrap();
                }
                else
                {
                    oh = AppDomain.CurrentDomain.CreateInstance(assemblyName, className, true, BindingFlags.Default, null, new object[] { this }, null, null);
                    if (!typeof(IAcqDataProvider).IsAssignableFrom(interfaceType))
                    {
                        mRemoteObjects[interfaceType] = oh;
                    }
                    return oh.Unwrap();
                }
            }
            
        }

        /// <summary>
        /// Libère les ressource une fois le composant arrive.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Retourne une référence sur l'objet recherché.
        /// </summary>
        /// <param name="type">Type de l'objet cherchée.</param>
        /// <returns>Référence sur l'objet.</returns>
        public object GetInstanceOf(Type type)
        {
            object obj = mRemoteObjects[type];
            if (obj != null)
                return ((IObjectHandle)obj).Unwrap();
            else
                return null;
        }

        /// <summary>
        /// Renvoie la propriété TCP/IP du port.
        /// </summary>
        public static int Port
        {
            get { return mPort; }
            set { mPort = value; }
        }

        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();

            lease.InitialLeaseTime = TimeSpan.FromDays(365);
            lease.RenewOnCallTime = TimeSpan.FromDays(30);
            lease.SponsorshipTimeout = TimeSpan.FromDays(7);

            return lease;
        }

        /// <summary>
        /// Dispose from inherited classes
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

                if (disposing)
                {
                    mRemoteObjects.Clear();
                    GC.SuppressFinalize(this);
                }
            }
        }

        public object CreateMultiInstance(Type interfaceType, int index, object[] args)
        {
            throw new System.Exception("Not implemented");
        }

        public object GetMultiInstanceOf(Type type, int index)
        {
            throw new System.Exception("Not implemented");
        }

        public void RemoveInstance(Type type, int index)
        {
            throw new System.Exception("Not implemented");
        }

        public int GetNbInstance(Type type)
        {
            throw new System.Exception("Not implemented");
        }

        /// <summary>
        /// Renvoie un résumé des objets dans le domain courant.
        /// </summary>
        /// <returns>Chaine de caractères résumant les objets crées par le factory.</returns>
        public override string ToString()
        {
            return AppDomain.CurrentDomain.FriendlyName + ": " + GetType().FullName;
        }
    }
}
