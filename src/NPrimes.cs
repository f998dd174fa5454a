using System;

namespace MyNamespace
{
         /// <summary>  
         /// Computes prime numbers with a segmented sieve of Eratosthenes.
         /// Candidates that are multiples of 2 or 3 are never tested.
         ///
         ///   iP[] is the sieve; position j stands for the odd number ni + 2*j.
         ///        The primes found are stored at the front of iP[].
         ///   jQ[] holds the table of primes used for sieving, iQ[] the next
         ///        multiple of each one that is still to be marked.
         /// </summary>		
         public class NPrimes
         {
         /// <summary>
         /// All state is static, so every instance shares one sieve. A snapshot stores these
         /// scalars so the sieve can be resumed.
         /// </summary>
         private static int ij, ik, inc, j, nj;
         private static double  jj, ni, njD;
         public static     bool first;
         public static     int  jLim;
         public static     double  jjLim;
         public static     int  jLimM; 
         private static     double maxT;
         public static     double [] iQ;
         public static     int  [] jQ;
         public static     double [] iP;
         private static     int qSize;
         public static     int mCMaxS;
         
               ///<summary>
               /// Default NPrimes Constructor
               ///</summary>
               public NPrimes()
               {
               NPrimeDone();
               
               mCMaxS      = 1000000;
               
               maxT       = 2.75015873E6; maxT  *= maxT; 
            
               jLimM      = 0;
               first      = true;
               }
               
               /// <summary>
               ///Initialize the NPrime Constructor with the size of the sieve (jLim) and
               ///the number of table index pairs (qSize).
               ///</summary>
               public NPrimes(int iJLim, int iQSize)
               {           
               // Position jLim is never marked and is cleared at each segment start. It stays 0
               // and stops the scan in NPrime. iP therefore needs jLim+1 slots.
               first = true;
               
               // set jLim
               jLim  = iJLim + 1;  jjLim = jLim;
               jLimM = iJLim;
               
               // Reserve memory for sieve and index tables.
               iP    = new double[jLim+1];
               
               // Note that qSize index pairs are stored in iQ[] and jQ[].
               qSize = iQSize;
               // ij must stay at most qSize, because iQ and jQ use slots 1..qSize.
               iQ    = new double[qSize+1];
               jQ    = new int[qSize+1];
               }
               
        /// <summary>
        ///Release the sieve and tables and reset NPrimes for first use.
        /// </summary>
         public static void NPrimeDone()
         {         
         // Zero-length arrays make any use before the sized constructor fail on indexing.
         iP   = new double[0];
         iQ   = new double[0];
         jQ   = new int[0];
         jLim = 0;
         jjLim = 0;
         jLimM = 0;
         first = true;
         }
        /// <summary>
        ///   writeSSFile is assumed open and points to the right place.
        ///   Save the global NPrime variables ij, ik, inc, j, nj, ni, njD
        ///   Save iQ and jQ arrays.
        /// </summary>
         public static void WriteSnapShotNP(System.IO.StreamWriter writeSSFile)
         {
         // The field order here must match the parsing in ReadSnapShotNP. After the header come
         // the scalars, then one "n iQ jQ" line for each n in 1..ij.
         writeSSFile.WriteLine("NPrime Function SnapShot: ij; ik; inc; j; nj; ni; njD");
         writeSSFile.WriteLine( " " + ij + " " + ik + " " + inc + " " + j  + " " + nj + " " + ni  + " " + njD);
         for (int n=1; n <= ij; n++) 
            {writeSSFile.WriteLine(n +" " + iQ[n] +" " + jQ[n]);}         
         }
         
        /// <summary>
        ///  readSSFile is assumed open and points to the right place.
        /// </summary>
          public static bool ReadSnapShotNP(System.IO.StreamReader readSSFile)
          {
          // The arrays must already be sized by the constructor with the same sizes.
          String line;
          string [] arrayst;
          int n;
          char [] cArr = new char[1] {' '};
          
          line  = readSSFile.ReadLine();
          Global.PLn(line);
          line  = readSSFile.ReadLine();
          line  = Global.DeleteExtraDelimiters(line);
          arrayst = line.Split(cArr);
          ij    = Convert.ToInt32(arrayst[0]);
          ik    = Convert.ToInt32(arrayst[1]);
          inc   = Convert.ToInt32(arrayst[2]);
          j     = Convert.ToInt32(arrayst[3]);
          nj    = Convert.ToInt32(arrayst[4]);
          ni    = Convert.ToDouble(arrayst[5]);
          njD   = Convert.ToDouble(arrayst[6]);
          Global.PLn(" " + ij + " " + ik + " " + inc + " " + j  + " " + nj + " " + ni  + " " + njD);

          for (n = 1; n <= ij; n++)
            {line    = readSSFile.ReadLine();
             // Pair lines are split on single spaces without DeleteExtraDelimiters, so they must
             // stay single-spaced as written.
             arrayst = line.Split(cArr);
             int i   = Convert.ToInt32(arrayst[0]);
             iQ[n]   = Convert.ToDouble(arrayst[1]);
             jQ[n]   = Convert.ToInt32(arrayst[2]);
             if ((n == 1) || (n == ij))
                Global.PLn(" " + i + " " + iQ[n] + " " + jQ[n]);
             
             if (n == 1)
               Global.PLn(" . . .");
             }
         // Restores the zero sentinel at position jLim.
         iP[jLim] = 0;
         

         // The values are loaded before this check, so on false the fields already hold the file's
         // state.
         if (j != jLimM)
            {
            Global.PLn("");
            Global.PLn("   <><><><><> SnapShot File Has Wrong j Value <><><><><>");
            Global.PLn("SnapShot j = " +j+ ", Should be " + jLimM);
            Global.PLn("");
            return false;
            }
         else
            return true;
         }
         
         public static int NPrime(int mC)
         {return NPrime(mC, false);
         }
         
         /// <summary>	
         /// NPrimes data engine. Stores the first mC primes in iP[1..mC]. Returns ij,
         /// the index of the largest prime in the sieving table jQ[].
         /// On a later call the sieve continues where the previous call stopped.
         /// </summary>
        public static int NPrime(int mC, bool flagOnlyATest)
         {
           int  i, step;
           if (flagOnlyATest) iQ[qSize+1] = 0;
         
           int  count = 0;
           // On a later call, segment setup is skipped and the scan continues from the saved j.
           bool resume = !first;
           
           if (first)
            {
            // Returns before setup, so first stays true.
            if(mC < 2) return 0;
                 
            first = false;

            for(int n=1; n <= qSize; n++)
               {
               iQ[n] = 0;
               jQ[n] = 0;
               }
            
            // 2 is outside the odd-only sieve, so it is stored directly as the first prime.
            iP[1]=2;
            // Leaves jQ = 2, 3, 5 with ij = 3, nj = 5 and inc = 2. iQ[2] = 9 and iQ[3] = 25 are
            // the first odd multiples to mark. iQ[1] holds the next segment start instead.
            jQ[1]=jQ[2]=ik=inc=2;
            jQ[2]=ij=3;
            jQ[3]=nj=5;

            iQ[1]=3;
            iQ[2]= 9;
            iQ[3]=25;

            count = 1;
            }
           
           while(true)
            {
            if (!resume)
               {
               // Start a new segment of the sieve.
               j  = count+1;
               // ni is chosen so that position j maps to iQ[1]. On the first call j = 2 and iQ[1]
               // = 3, giving ni = -1.
               ni = iQ[1]-j-j;
               // Sets the value at position jLim, which is where the next segment starts. With
               // jLim = 1001 and ni = -1, this gives 2001.
               iQ[1] = ni + jjLim + jjLim;
               for(i=j;i<=jLim;i++) iP[i]=0;

               // Extend the prime table until its last square lies beyond the segment.
               while(true)
                  {
                  i = ij;
                  // The table grows until its largest prime's square is beyond the segment. Every
                  // composite in the segment then has a table factor.
                  if(iQ[ij] >= iQ[1]) break;

                  bool composite;
                  do
                     {
                     // Adding 2 and 4 alternately skips multiples of 2 and 3: 5, 7, 11, 13, 17,
                     // 19, 23, 25.
                     nj  += inc;
                     inc  = 6-inc;

                     // ik advances while jQ[ik+1]² ≤ nj, so trial division only uses primes up to
                     // √nj. For nj = 25, ik becomes 3 and 25 % 5 rejects it.
                     j  = jQ[ik+1];
                     if(j*j <= nj) ik++;

                     composite = false;
                     for(j=3; j<=ik; j++)
                        if((nj % jQ[j]) == 0) {composite = true; break;}
                     }
                  while(composite);

                  ij++;
                  jQ[ij] = nj;
                  njD    = nj;
                  // The square is taken in double because it can exceed the int range.
                  iQ[ij] = njD * njD;
                  }

               // Mark the multiples of each table prime that fall in this segment.
               while(true)
                  {
                  // Starts below ij, since the square of jQ[ij] lies past this segment.
                  i--;
                  // iQ[i] and ni are both odd, so the halving is exact. For ni = -1 and iQ[i] = 9,
                  // position 5 is 9.
                  jj=Math.Floor((iQ[i]-ni)/2.0);
                  if(jj < jjLim) 
                     {
                     j = (int)jj;  step = jQ[i];
                     do
                        {
                        // Any nonzero value marks the position as composite. A step of p positions
                        // is 2p in value, so only odd multiples are hit.
                        iP[j] = step;
                        j += step;
                        }
                     while(j < jLim);
                     // Stores the first multiple that falls in the next segment.
                     iQ[i] = ni + j + j;
                     continue;
                     }
                  // iQ[1] always maps to position jLim, so slot 1 never marks and ends the walk.
                  if(i == 1) break;
                  }

               // Primes sit at iP[1..count], below the scan position, so storing them never
               // overwrites unscanned entries.
               j=count;
               }
            resume = false;

            // Collect the unmarked positions as primes.
            while(true)
               {
               do j++; while(iP[j] != 0);

               if(j == jLim) break;

               count++;
               iP[count] = ni + j + j;
               
               // Pumps window messages every 5000 primes so the interface keeps responding during
               // long runs.
               if(count%5000==0) System.Windows.Forms.Application.DoEvents();
               
               // j is kept, so the next call resumes at the following position.
               if(count == mC) return ij;
               }
            }
         }  // end NPrime()
}   // end NPrimes class
}
